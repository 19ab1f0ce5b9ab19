using System.Collections.Generic;

//a mission of a map (from Torvania/data/maps): its waves, time in seconds and rewards
public class Mission
{
    public string id;
    public string des;
    public int exp;
    public int gold;
    public int energy;
    public float time;
    public List<itemdrop> itemdrops = new List<itemdrop>();
    public List<Wave> listWave = new List<Wave>();
}
