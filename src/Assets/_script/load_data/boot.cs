/// <summary>
/// A boot catalogue entry that holds only the fields of equipment.
/// </summary>
public class boot : equipment
{
}
