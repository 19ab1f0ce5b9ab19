public class glove
{
	public string hero;
	public string itemid;
	public string itemname;
	public string itemdesc;
	public int def;
	public int defplus;
	public int hp;
	public int hpplus;
	public int atk;
	public int atkplus;
}
