/// <summary>
/// A helm catalogue entry that holds only the fields of equipment.
/// </summary>
public class helm : equipment
{
}
