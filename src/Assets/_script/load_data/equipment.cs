//what a helm, boot, armor, pant, ring and glove of the catalogues hold: the hero it is for and its defence and hp
public class equipment
{
	public string hero;
	public string itemid;
	public string itemname;
	public string itemdesc;
	public int def;
	public int defplus;
	public int hp;
	public int hpplus;
}
