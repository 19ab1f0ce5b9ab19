/*
 * Everything a pick carries into gameplay: the mission, the hero, the bought supports, the drops
 * and the support hero.
 */
using System.Collections.Generic;

public class MissionSelected
{
	public missioninfo mission = new missioninfo();
	public heroselected hero;
	public List<itemsupport> itemSupports = new List<itemsupport>();
	public List<itemdrop> itemdrops = new List<itemdrop>();
	public string herosupportid;
}
