/*
 * Keeps one Manager alive across scenes and turns the parsed map JSON in Data.dict_map into Map,
 * Mission, Wave and Enemy objects the first time maps or enemys is read. Callers look missions up
 * through GetMission, which accepts either form of map id. They start play by setting currentMap
 * and currentMission and then calling LoadingScene, as PlaySurvival does after charging diamonds
 * through Data. RandomGift fills gift from the map's position in the list, and Awake wires the
 * popup's close button once.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

//the game's manager: one instance lives across the scenes. It holds the maps and enemies of Torvania/data/maps,
//the mission being played, loads the scenes and shows the popup (popup: child 0 Text title, 1 Text message, 2 Button close).
public class Manager : MonoBehaviour
{
    public static Manager Instance;
    public GameObject popup;
    public Mission currentMission;
    public string currentMap;
    public string reward = string.Empty;
    public int rateNumber = 2;
    //the gift that the gift bat's video grants, chosen by RandomGift
    public GiftData gift;
    private List<Map> listMap;
    private List<Enemy> listEnemy;

    //read on first use: InitGameData.Awake fills Data.dict_map in the same boot scene
    public List<Map> maps
    {
        get
        {
            // Either property triggers the one LoadMaps call that builds both lists, so
            // Data.dict_map must already be filled when the first of them is read.
            if (listMap == null)
            {
                LoadMaps();
            }
            return listMap;
        }
    }

    public List<Enemy> enemys
    {
        get
        {
            if (listEnemy == null)
            {
                LoadMaps();
            }
            return listEnemy;
        }
    }

    void Awake()
    {
        // A second copy, such as one from reloading the boot scene, destroys itself and returns
        // before it can replace Instance or wire the popup button again.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
        if (popup != null)
        {
            popup.transform.GetChild(2).GetComponent<Button>().onClick.AddListener(ClosePopUp);
            popup.SetActive(false);
        }
    }

    void LoadMaps()
    {
        Dictionary<string, object> dict = Data.dict_map;
        listEnemy = new List<Enemy>();
        foreach (object o in dict["enemy"] as List<object>)
        {
            Dictionary<string, object> e = o as Dictionary<string, object>;
            // Arguments follow the Enemy constructor's order: id, hp, damage, def, gold, minspeed,
            // maxspeed, distance; ToInt and ToFloat accept whatever numeric type or numeric string
            // the parser stored.
            listEnemy.Add(new Enemy(e["id"].ToString(), ToInt(e["hp"]), ToInt(e["damage"]), ToInt(e["def"]), ToInt(e["gold"]),
                ToFloat(e["minspeed"]), ToFloat(e["maxspeed"]), ToFloat(e["distance"])));
        }
        listMap = new List<Map>();
        foreach (object o in dict["map"] as List<object>)
        {
            Dictionary<string, object> m = o as Dictionary<string, object>;
            Map map = new Map();
            map.id = m["id"].ToString();
            map.name = m["name"].ToString();
            foreach (object mi in m["mission"] as List<object>)
            {
                map.listMission.Add(LoadMission(mi as Dictionary<string, object>));
            }
            // The survival block is optional; without it survival stays null and PlaySurvival
            // refuses the map.
            if (m.ContainsKey("survival"))
            {
                map.survival = LoadMission(m["survival"] as Dictionary<string, object>);
            }
            listMap.Add(map);
        }
    }

    Mission LoadMission(Dictionary<string, object> m)
    {
        Mission mission = new Mission();
        mission.id = m["id"].ToString();
        mission.des = m["des"].ToString();
        mission.exp = ToInt(m["exp"]);
        mission.gold = ToInt(m["gold"]);
        mission.energy = ToInt(m["energy"]);
        mission.time = ToFloat(m["time"]);
        foreach (object o in m["itemdrops"] as List<object>)
        {
            Dictionary<string, object> d = o as Dictionary<string, object>;
            itemdrop item = new itemdrop();
            item.id = d["id"].ToString();
            item.type = d["type"].ToString();
            mission.itemdrops.Add(item);
        }
        // Each wave is an array of enemy names, so ["a","a","b"] gives a Wave of three names
        // spawned together.
        foreach (object o in m["waves"] as List<object>)
        {
            Wave wave = new Wave();
            foreach (object name in o as List<object>)
            {
                wave.listEnemy.Add(name.ToString());
            }
            mission.listWave.Add(wave);
        }
        return mission;
    }

    static int ToInt(object o)
    {
        // InvariantCulture keeps string numbers like "1.5" parsing the same under any device
        // locale; a double is rounded to the nearest integer, ties to even, so 2.5 gives 2.
        return Convert.ToInt32(o, CultureInfo.InvariantCulture);
    }

    static float ToFloat(object o)
    {
        return Convert.ToSingle(o, CultureInfo.InvariantCulture);
    }

    //map: "map1" or "1" (the survival panel's toggle names)
    Map FindMap(string map)
    {
        // Accepts either form: "1" and "map1" both find the map with id "map1"; the result is null
        // when nothing matches.
        return maps.Find(x => x.id == map || x.id == "map" + map);
    }

    //missionid: "1-1".."5-10", or "survival" for the map's survival mission
    public Mission GetMission(string map, string missionid)
    {
        Map m = FindMap(map);
        if (m == null)
        {
            return null;
        }
        // The survival mission is not in listMission, so this name is handled first; an unknown
        // mission id gives null.
        if (missionid == "survival")
        {
            return m.survival;
        }
        return m.listMission.Find(x => x.id == missionid);
    }

    public void LoadingScene(string sceneName)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName);
    }

    public void OpenPopUp(string title, string message)
    {
        // Logged even when no popup is assigned, so the message still reaches the console.
        Debug.Log(title + ": " + message);
        if (popup == null)
        {
            return;
        }
        popup.transform.GetChild(0).GetComponent<Text>().text = title;
        popup.transform.GetChild(1).GetComponent<Text>().text = message;
        popup.SetActive(true);
    }

    public void ClosePopUp()
    {
        popup.SetActive(false);
    }

    //one of gold, energy or diamonds, more on later maps
    public void RandomGift(string map)
    {
        // n is the map's 1-based position, or 1 when the exact id is not found (FindIndex gives
        // -1, plus 1 is 0), so "1" counts as not found here; for the third map a gift is 1500
        // gold, 15 energy or 3 diamonds, and the other two fields stay "0".
        int n = Mathf.Max(1, maps.FindIndex(x => x.id == map) + 1);
        gift = new GiftData(map + "_gift", "0", "0", "0", string.Empty);
        // Range with int bounds excludes 3, which gives three equally likely cases.
        switch (UnityEngine.Random.Range(0, 3))
        {
            case 0:
                gift.gold = (500 * n).ToString();
                break;
            case 1:
                gift.energy = (5 * n).ToString();
                break;
            default:
                gift.diamond = n.ToString();
                break;
        }
    }

    //diamond: the cost of the item supports picked in the survival panel
    public void PlaySurvival(string map, int diamond)
    {
        Map m = FindMap(map);
        if (m == null || m.survival == null)
        {
            OpenPopUp("Notification", "Please select map");
            return;
        }
        Dictionary<string, object> general = Data.GetGeneral();
        // A cost of 0 always passes this check; the diamonds are taken in memory before the scene
        // changes, since nothing here calls Data.SaveData.
        if (int.Parse(general["diamond"].ToString()) < diamond)
        {
            OpenPopUp("Notification", "Not enough diamond");
            return;
        }
        Data.SaveGeneral(0, -diamond, 0);
        // currentMap keeps the raw form passed in, which SoundManager.PlayMusicGameplaySurvival
        // turns into a music name.
        currentMap = map;
        currentMission = m.survival;
        LoadingScene("survival");
    }

    //every mission of every map open for the selected hero, in every difficulty
    public void OpenAllMap()
    {
        string[] difficults = { "normal", "hard", "legend" };
        foreach (string difficult in difficults)
        {
            foreach (Map m in maps)
            {
                foreach (Mission mission in m.listMission)
                {
                    // Star 0 adds a record for any mission lacking one and keeps existing stars,
                    // because SaveMissionComplete only raises them; the records go to
                    // Data.heroidSelected's save.
                    Data.SaveMissionComplete(m.id, mission.id, 0, difficult);
                }
            }
        }
        Debug.Log("All maps open for " + Data.heroidSelected);
    }

    /// <summary>
    /// These methods only write to the Unity console.
    /// </summary>
    public void LogScreen()
    {
        Debug.Log("Screen: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    public void Shopping(string item, string amount)
    {
        Debug.Log("Shopping: " + item + " " + amount);
    }

    public void VictoryMission(string mission, string info)
    {
        Debug.Log("Victory: " + mission + " " + info);
    }

    public void GameOverMission(string mission, string info)
    {
        Debug.Log("Game over: " + mission + " " + info);
    }
}
