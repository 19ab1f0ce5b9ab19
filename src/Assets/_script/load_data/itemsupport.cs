//a bonus bought before a mission: hp, atk, def and speedatk are percentages of the hero's own values, cost is in diamonds
public class itemsupport
{
	public string id;
	public int hp;
	public int atk;
	public int def;
	public int speedatk;
	public int cost;
}
