/// <summary>
/// A weapon catalogue entry; it does not derive from equipment and holds attack only.
/// </summary>
public class weapon
{
	public string hero;
	public string itemid;
	public string itemname;
	public string itemdesc;
	public int atk;
	public int atkplus;
}
