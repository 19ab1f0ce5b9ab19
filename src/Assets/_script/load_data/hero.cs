/// <summary>
/// A hero catalogue entry: base atk, def and hp, with float plus values.
/// </summary>
public class hero
{
	public string id;
	public string name;
	public string desc;
	public string type;
	public int atk;
	public int def;
	public int hp;
	public float plusatk;
	public float plusdef;
	public float plushp;
}
