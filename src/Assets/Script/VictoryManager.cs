/*
 * Fills the victory panel when Init is called. It rates the run with one to three stars from the
 * player's remaining health and shows time, experience and gold. It then computes the hero's new
 * level and experience, shows collected items, and saves items, hero attributes, gold and mission
 * completion through Data. The star step must run first, because starValue is saved with the
 * mission. When that save returns 0, the next mission is saved with 0 stars. After a map's tenth
 * mission, that is the first mission of the next map.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VictoryManager : MonoBehaviour
{   
    
    private int hpPlayer;
    private int starValue;
    
    
    [SerializeField] private Animator ani;
    [SerializeField] private GameObject time;
    [SerializeField] private GameObject exp;
    [SerializeField] private GameObject gold;
    [SerializeField] private GameObject levelValue;
    [SerializeField] private GameObject expValue;
    [SerializeField] private GameObject listItemRec;
    [SerializeField] private GameObject title;
    
    
    public void Init()
    {
        CaculaterStar();
        CaculateLevel();
    }


    void CaculaterStar()
    {
        hpPlayer = Data.missionSelected.hero.hp;
        var hpCurPlayer = MainController.Instance.hp;
        // Example: a maximum of 120 hp and 50 remaining gives p of about 0.42. That is above 0.33
        // but not above 0.66, so 2 stars.
        float p = (float) hpCurPlayer / (float) hpPlayer;
        if (p > 0.66f)
        {
            ani.SetTrigger("3star");
            starValue = 3;
            print("3 sao");
        }else if (p > 0.33f)
        {
            ani.SetTrigger("2star");
            print("2 sao");
            starValue = 2;
        }
        else
        {
            ani.SetTrigger("1star");
            print("1 sao");
            starValue = 1;
        }
        
        time.GetComponent<Text>().text = GameManager.instance.timeCountDown.text;
        exp.GetComponent<Text>().text = Data.missionSelected.mission.exp.ToString();
        gold.GetComponent<Text>().text = Data.missionSelected.mission.gold.ToString();
    }

    public void BtnNext()
    {
        title.GetComponent<Text>().text = "EXTRA BONUS";
        ani.SetTrigger("next");
    }

    public void TimeOver()
    {
        title.GetComponent<Text>().text = "TIME OVER";
        ani.SetTrigger("TimeOver");
        print("time over 2");
    }

    /// <summary>
    /// Uses the same TimeOver trigger and differs only in the title text.
    /// </summary>
    public void GameOver()
    {
        title.GetComponent<Text>().text = "GAME OVER";
        ani.SetTrigger("TimeOver");
    }
    
    /// <summary>
    /// Counts the label up from 0 to score over half a second. The last pass runs with startTime at
    /// or past 0.5, and Mathf.Lerp clamps t to 1, so the final text is exactly score.
    /// </summary>
    IEnumerator UpdateScoresAmount(int score, Text labelText)
    {
        var startTime = 0f;
        
        while (startTime < 0.5f)                              
        {
            startTime += Time.deltaTime;                  
            labelText.text = Mathf.Floor(Mathf.Lerp(0, score, startTime / 0.5f)).ToString();      
            yield return new WaitForEndOfFrame();  
        }
    }

    
    void CaculateLevel()
    {
        
        int rLevel;
        int rexp;
        
        // Mission gold plus coins dropped during play. This total is what SaveGeneral records.
        int gold = Data.missionSelected.mission.gold + GameManager.coinValueDrop;
        print(gold.ToString());
        
        // The next level needs level × 500 experience. At most one level is gained and the surplus
        // carries over. Example: level 3 with 1200 exp plus 400 mission exp gives 1600, which is
        // at least 1500. The result is level 4 with 100 exp and a fill of 100 / 2000 = 0.05.
        if ((Data.heroSelected.exp + Data.missionSelected.mission.exp) < ((Data.heroSelected.level) * 500))
        {
            levelValue.GetComponent<Text>().text = string.Format("Level {0}", Data.heroSelected.level);
            expValue.GetComponent<Image>().fillAmount = (float) (Data.heroSelected.exp + Data.missionSelected.mission.exp) / ((Data.heroSelected.level) * 500);
            rLevel = Data.heroSelected.level;
            rexp = (Data.heroSelected.exp + Data.missionSelected.mission.exp);
        }
        else
        {
            levelValue.GetComponent<Text>().text = string.Format("Level {0}", (Data.heroSelected.level + 1));
            expValue.GetComponent<Image>().fillAmount = (float) (Data.heroSelected.exp + Data.missionSelected.mission.exp - (Data.heroSelected.level) * 500) / ((Data.heroSelected.level + 1) * 500);
            rLevel = Data.heroSelected.level + 1;
            rexp = (Data.heroSelected.exp + Data.missionSelected.mission.exp - (Data.heroSelected.level) * 500);
        }
        print(Data.heroSelected.exp.ToString());
        print(Data.missionSelected.mission.exp.ToString());

        var index = 0;
        // Each taken item goes into the child of listItemRec at the same position, with its icon
        // loaded from Resources by type and id. There must be at least as many children as items.
        foreach (var item in GameManager.instance.listItemTake)
        {
            listItemRec.transform.GetChild(index).GetComponent<Image>().sprite = Resources.Load<Sprite>("Torvania/icon/" + item.type + "/" + item.id);
            listItemRec.transform.GetChild(index).GetComponent<Image>().enabled = true;
            index++;
        }
        Data.TakeItem(GameManager.instance.listItemTake);
        Data.SaveAttributeHero(rLevel, rexp, Data.missionSelected.hero.id);
        Data.SaveGeneral(gold, 0, 0);
        // starValue from CaculaterStar is stored here. OpenNextmap runs only when this call
        // returns 0.
        if(Data.SaveMissionComplete(Data.missionSelected.mission.map, Data.missionSelected.mission.missionid, starValue, "normal") == 0)
        {
            OpenNextmap(Data.missionSelected.mission.map, Data.missionSelected.mission.missionid);
        }

        print(gold.ToString());
    }

    
    void OpenNextmap(string mapName, string missionId)
    {
        // Position of the finished mission in its map's list, or -1 if it is not found.
        var indexMission = Manager.Instance.maps.Find(x => x.id == mapName).listMission
            .FindIndex(y => y.id == missionId);
        
        // Index 9 is treated as the map's last mission. Any other index saves the following
        // mission of the same map with 0 stars, which needs index + 1 to exist.
        if (indexMission != 9)
        {
            Data.SaveMissionComplete(Data.missionSelected.mission.map, Manager.Instance.maps.Find(x => x.id == mapName).listMission[indexMission + 1]
                .id, 0, "normal");
        }
        else
        {
            // The next map in Manager's list. When the finished map is the last one, nothing is
            // saved.
            var indexmap = Manager.Instance.maps.FindIndex(x => x.id == mapName) + 1;
            print(indexmap.ToString());
            if (indexmap < Manager.Instance.maps.Count)
                Data.SaveMissionComplete(Manager.Instance.maps[indexmap].id, Manager.Instance.maps[indexmap].listMission[0]
                    .id, 0, "normal");
        }
    }
}
