/// <summary>
/// A glove catalogue entry: the fields of equipment plus atk and atkplus.
/// </summary>
public class glove : equipment
{
	public int atk;
	public int atkplus;
}
