using System.Collections.Generic;

//a map of the campaign: its 10 missions in order, and the mission played in survival mode
public class Map
{
    public string id;
    public string name;
    public List<Mission> listMission = new List<Mission>();
    public Mission survival;
}
