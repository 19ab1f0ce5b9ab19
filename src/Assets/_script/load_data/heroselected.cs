//the selected hero with its level and its stats (base + level + equipped items)
public class heroselected
{
	public string id;
	public int level;
	public int hp;
	public int atk;
	public int def;
	public int exp;
}
