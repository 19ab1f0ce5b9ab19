/// <summary>
/// An armor catalogue entry that holds only the fields of equipment.
/// </summary>
public class armor : equipment
{
}
