/// <summary>
/// A pant catalogue entry that holds only the fields of equipment.
/// </summary>
public class pant : equipment
{
}
