//the mission picked in ChooseMission (SelectLevel fills it)
public class missioninfo
{
	public string map;
	public string missionid;
	public int exp;
	public int gold;
	public int energy;
	public string difficult = "normal";
}
