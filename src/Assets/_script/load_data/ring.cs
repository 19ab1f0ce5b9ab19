/// <summary>
/// A ring catalogue entry that holds only the fields of equipment.
/// </summary>
public class ring : equipment
{
}
