/*
 * Runs the end-of-stage result screens: victory with a star rating and rewards, game over with one
 * resurrection offer, time over, and a rating prompt. On a win, Victory starts StageClear, which
 * fades in the panel, plays its Spine animation and sets starValue from the remaining HP ratio and
 * the combo flag. It then calls CaculateLevel, which levels up the hero, fills the reward widgets,
 * saves progress through Data and unlocks the next mission, map or difficulty. On a loss, GameOver
 * opens the resurrection panel the first time and the defeat panel after that. All the UI is
 * reached by child index, so the order of children in the prefab hierarchy must stay fixed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class ResultManager : MonoBehaviour
{
    /// <summary>
    /// Full-HP reference for the star ratio. It is refilled from MainController.fullhp in
    /// CaculaterStar and from the selected hero's hp in StageClear.
    /// </summary>
    int hpPlayer;
    /// <summary>
    /// Star count (1 to 3) saved with the mission. Each rating routine must set it before
    /// CaculateLevel runs, because CaculateLevel passes it to SaveMissionComplete.
    /// </summary>
    int starValue = 0;

    public GameObject panelStageClear;
    public GameObject panelExtraBonus;
    public GameObject panelResurrection;

    public GameObject panelTimeOver;

    public GameObject panelRateNow;

    /// <summary>
    /// How many resurrection panels have been opened in this scene. GameOver offers a resurrection
    /// only while it is below 1.
    /// </summary>
    int countResurrection;

    [SerializeField] GameObject goldReward;
    [SerializeField] GameObject watchAdBtn;

    /// <summary>
    /// Reward slots, filled in the same order as GameManager.listItemTake. There must be at least
    /// as many slots as taken items, or the indexing in CaculateLevel throws.
    /// </summary>
    [SerializeField] GameObject[] listItemCollect;
    [SerializeField] Sprite starOn, starOff;

    // Use this for initialization
    public void Init()
    {
        // Starts the simple HP-only rating. StageClear is the separate rating that also counts the
        // combo flag.
        StartCoroutine(CaculaterStar());
    }

    /// <summary>
    /// Rates the run on HP alone and reveals the stars one by one, 0.5 s apart. Above 0.66 of full
    /// HP gives 3 stars, above 0.33 gives 2, anything else gives 1. Example: 70/100 = 0.7 gives 3
    /// stars. A full HP of 0 does not throw: 0/0 is NaN and falls through to 1 star.
    /// </summary>
    IEnumerator CaculaterStar()
    {
        //Caculate percent hp
        hpPlayer = MainController.Instance.fullhp;

        int hp = MainController.Instance.hp;
        float hpCurr = (float)hp / (float)hpPlayer;

        if (hpCurr > 0.66f)
        {
            // Enabling a slot shows the star frame. Enabling the slot's child 0 shows the lit
            // star, so a slot switched on without its child 0 shows as unearned.
            panelStageClear.transform.GetChild(1).GetChild(0).gameObject.SetActive(true);
            panelStageClear.transform.GetChild(1).GetChild(0).GetChild(0).gameObject.SetActive(true);

            yield return new WaitForSeconds(0.5f);

            panelStageClear.transform.GetChild(1).GetChild(1).gameObject.SetActive(true);
            panelStageClear.transform.GetChild(1).GetChild(1).GetChild(0).gameObject.SetActive(true);

            yield return new WaitForSeconds(0.5f);

            panelStageClear.transform.GetChild(1).GetChild(2).gameObject.SetActive(true);
            panelStageClear.transform.GetChild(1).GetChild(2).GetChild(0).gameObject.SetActive(true);

            starValue = 3;
        }
        else if(hpCurr > 0.33f)
        {
            panelStageClear.transform.GetChild(1).GetChild(0).gameObject.SetActive(true);
            panelStageClear.transform.GetChild(1).GetChild(0).GetChild(0).gameObject.SetActive(true);

            yield return new WaitForSeconds(0.5f);

            panelStageClear.transform.GetChild(1).GetChild(1).gameObject.SetActive(true);
            panelStageClear.transform.GetChild(1).GetChild(1).GetChild(0).gameObject.SetActive(true);

            yield return new WaitForSeconds(0.5f);

            panelStageClear.transform.GetChild(1).GetChild(2).gameObject.SetActive(true);

            starValue = 2;
        }
        else
        {
            panelStageClear.transform.GetChild(1).GetChild(0).gameObject.SetActive(true);
            panelStageClear.transform.GetChild(1).GetChild(0).GetChild(0).gameObject.SetActive(true);

            yield return new WaitForSeconds(0.5f);

            panelStageClear.transform.GetChild(1).GetChild(1).gameObject.SetActive(true);

            yield return new WaitForSeconds(0.5f);

            panelStageClear.transform.GetChild(1).GetChild(2).gameObject.SetActive(true);

            starValue = 1;
        }
        // Fills the stats block after the stars. CaculateLevel then adds the level bar, the items
        // and the saved rewards.
        panelStageClear.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = "Time: " + GameManager.instance.timeCountDown.text;
        panelStageClear.transform.GetChild(2).GetChild(1).GetComponent<Text>().text = "Exp: " + Data.missionSelected.mission.exp.ToString();
        panelStageClear.transform.GetChild(2).GetChild(2).GetComponent<Text>().text = "Gold: " + Data.missionSelected.mission.gold.ToString();
        CaculateLevel();
    }

    /// <summary>
    /// Counts a label up from 0 to score over 0.5 s. On the last pass elapsedTime/0.5 can exceed 1,
    /// but Lerp clamps it, so the label ends exactly at score.
    /// </summary>
    IEnumerator UpdateScoresAmount(int score, Text labelText)
    {
        float elapsedTime = 0;

        while (elapsedTime < 0.5f)
        {
            elapsedTime += Time.deltaTime;
            labelText.text = Mathf.Floor(Mathf.Lerp(0, score, (elapsedTime / 0.5f))).ToString();
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Applies the mission's exp to the selected hero and shows the level bar. It then lists the
    /// taken items and saves items, hero stats, gold and mission stars, in that order. Leveling
    /// from level L needs L*500 exp, and any excess carries over. Example: level 2, exp 800,
    /// mission exp 500 gives 1300 ≥ 1000, so the hero reaches level 3 with 300 left; 300 &lt; 1500,
    /// so the loop stops and the bar fills to 300/1500 = 0.2.
    /// </summary>
    void CaculateLevel()
    {
        var character = Data.GetDictCharater(Data.heroidSelected);
        var charSelected = Data.heros.Find(x => x.id == Data.heroidSelected);
        int level = int.Parse(character["level"].ToString());
        int exp = int.Parse(character["exp"].ToString());

        int newLv, newExp;
        // Gold reward is the mission's fixed gold plus the coins dropped during play. The same
        // total is saved and shown in goldReward.
        int newGold = Data.missionSelected.mission.gold + GameManager.coinValueDrop;
        //Level
        if (exp + Data.missionSelected.mission.exp < level * 500)
        {
            panelStageClear.transform.GetChild(2).GetChild(3).GetChild(1).GetComponent<Text>().text = string.Format("Level {0}", level);
            panelStageClear.transform.GetChild(2).GetChild(3).GetChild(0).GetComponent<Image>().fillAmount = (float)(exp + Data.missionSelected.mission.exp) / (float)(level * 500);
            newLv = level;
            newExp = exp + Data.missionSelected.mission.exp;
        }
        else
        {
            newLv = level + 1;
            newExp = exp + Data.missionSelected.mission.exp - level * 500;
            // Handles several level-ups from one reward. Example: level 1, exp 400, mission 2000
            // gives level 2 with 1900 exp, then 1900 − 1000 = 900 at level 3, where 900 < 1500
            // ends the loop.
            while (newExp >= newLv * 500)
            {
                newExp -= newLv * 500;
                newLv++;
            }
            panelStageClear.transform.GetChild(2).GetChild(3).GetChild(1).GetComponent<Text>().text = string.Format("Level {0}", newLv);
            panelStageClear.transform.GetChild(2).GetChild(3).GetChild(0).GetComponent<Image>().fillAmount = (float)newExp / (float)(newLv * 500);
        }

        int i = 0;
        foreach (var item in GameManager.instance.listItemTake)
        {
            // Item sprites are loaded from Resources by type folder and id, so each taken item
            // needs a sprite at that path.
            listItemCollect[i].transform.GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("Hong/item/" + item.type + "/" + item.id);
            listItemCollect[i].transform.GetChild(1).GetComponent<Image>().SetNativeSize();

            FindName(item.type, item.id, listItemCollect[i].transform.GetChild(2).gameObject);

            listItemCollect[i].SetActive(true);
            i++;
        }
        #region  Save data
        // Everything shown above is persisted here. The disk write itself happens later, in
        // StageClear's Data.SaveData call.
        Data.TakeItem(GameManager.instance.listItemTake);

        //Caculate level, exp hero
        Data.SaveAttributeHero(newLv, newExp, Data.missionSelected.hero.id);

        Data.SaveGeneral(newGold, 0, 0);
        // The next content is unlocked only when SaveMissionComplete returns 0.
        if (Data.SaveMissionComplete(Data.missionSelected.mission.map, Data.missionSelected.mission.missionid, starValue, Data.missionSelected.mission.difficult) == 0)
        {
            OpenNextmap(Data.missionSelected.mission.map, Data.missionSelected.mission.missionid);
        }

        goldReward.GetComponent<Text>().text = newGold.ToString();

        #endregion
    }
    /// <summary>
    /// Writes the display name of an equipment item into the given label by looking up its id in
    /// the matching Data list. An unknown type leaves the label unchanged. An id missing from its
    /// list makes Find return null, and reading itemname then throws.
    /// </summary>
    void FindName(string type, string id, GameObject _item)
    {
        switch (type)
        {
            case "boot":
                _item.GetComponent<Text>().text = Data.boots.Find(x => x.itemid == id).itemname;
                break;
            case "glove":
                _item.GetComponent<Text>().text = Data.gloves.Find(x => x.itemid == id).itemname;
                break;
            case "ring":
                _item.GetComponent<Text>().text = Data.rings.Find(x => x.itemid == id).itemname;
                break;
            case "weapon":
                _item.GetComponent<Text>().text = Data.weapons.Find(x => x.itemid == id).itemname;
                break;
            case "armor":
                _item.GetComponent<Text>().text = Data.armors.Find(x => x.itemid == id).itemname;
                break;

            default:
                break;
        }
    }
    /// <summary>
    /// Unlocks whatever follows the cleared mission, with 0 stars. Index 9 (the tenth mission)
    /// counts as the last mission of a map. For other missions the next mission in the same map is
    /// unlocked. After the tenth mission, the first mission of the next map in Manager.maps is
    /// unlocked, except after "5-10", which moves on to the next difficulty.
    /// </summary>
    void OpenNextmap(string mapName, string missionId)
    {

        var m = Manager.Instance.maps.Find(x =>x.id == mapName);
        var lm = m.listMission.FindIndex(y => y.id == missionId);

        // If missionId is not in the map, FindIndex returns -1, and lm + 1 then picks the map's
        // first mission.
        if (lm != 9)
        {
            Data.SaveMissionComplete(Data.missionSelected.mission.map
                , Manager.Instance.maps.Find(x => x.id == mapName).listMission[lm + 1].id
                , 0
                ,Data.missionSelected.mission.difficult);
        }
        else
        {
            // Uses the next entry in Manager.maps, so the list order sets the map order.
            int midx = Manager.Instance.maps.FindIndex(x => x.id == mapName) + 1;
            if(missionId != "5-10")
            {
                Data.SaveMissionComplete(Manager.Instance.maps[midx].id, Manager.Instance.maps[midx].listMission[0].id, 0, Data.missionSelected.mission.difficult);
            }
            else
            {
                OpenNextDifficult(mapName, missionId, Data.missionSelected.mission.difficult);
            }          
        }

        // rateNumber cycles 2 → 1 → 0 → 2, and the prompt is offered only when it is 2. Starting
        // from 2, the first unlock shows it and leaves 1; the second skips it, reaches 0 and
        // resets to 2. The prompt therefore comes on every other unlock.
        if(Manager.Instance.rateNumber == 2)
        {
            RatePopUpOpen();
        }
        Manager.Instance.rateNumber--;
        if(Manager.Instance.rateNumber == 0)
        {
            Manager.Instance.rateNumber = 2;
        }
    }
    /// <summary>
    /// Opens map1 mission 1-1 on the difficulty after the finished one (normal → hard → legend).
    /// Legend unlocks nothing further. Each known difficulty is stored as "lastdifficult", and
    /// PlayerPrefs.Save flushes it at once.
    /// </summary>
    void OpenNextDifficult(string map_name, string mission_id, string _difficult)
    {
        switch (_difficult)
        {
            case "normal":
                Data.SaveMissionComplete("map1", "1-1", 0, "hard");
                PlayerPrefs.SetString("lastdifficult", _difficult);
                PlayerPrefs.Save();
                break;
            case "hard":
                Data.SaveMissionComplete("map1", "1-1", 0, "legend");
                PlayerPrefs.SetString("lastdifficult", _difficult);
                PlayerPrefs.Save();
                break;
            case "legend":
                PlayerPrefs.SetString("lastdifficult", _difficult);
                PlayerPrefs.Save();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Full victory sequence: energy update, panel fade, Spine intro, combo-aware star rating,
    /// CaculateLevel, staged reveal of the reward blocks, then the save and the victory report.
    /// </summary>
    public IEnumerator StageClear()
    {
        DateTimeUtils.instance.UpdateEnergy();

        panelStageClear.SetActive(true);
        Color mau;
        // Each frame adds 0.05 to the panel alpha until it reaches 0.8. From fully transparent
        // that takes about 16 frames. The color is read before the yield, so any change made
        // during that frame is overwritten.
        do
        {
            mau = panelStageClear.GetComponent<Image>().color;
            yield return new WaitForEndOfFrame();
            mau.a += 0.05f;
            panelStageClear.GetComponent<Image>().color = mau;
        } while (panelStageClear.GetComponent<Image>().color.a < 0.8f);
        panelStageClear.transform.GetChild(0).gameObject.SetActive(true);

        yield return new WaitForSeconds(0.5f);

        panelStageClear.transform.GetChild(1).gameObject.SetActive(true);

        // Waits for the track-0 animation to finish, then loops animation "2" and waits for its
        // first loop to complete. Only after that is the "a" slot's attachment switched to the
        // selected hero's id.
        yield return new WaitForSpineAnimationComplete(panelStageClear.transform.GetChild(0).GetComponent<SkeletonGraphic>().AnimationState.GetCurrent(0));
        panelStageClear.transform.GetChild(0).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "2", true);
        yield return new WaitForSpineAnimationComplete(panelStageClear.transform.GetChild(0).GetComponent<SkeletonGraphic>().AnimationState.GetCurrent(0));
        panelStageClear.transform.GetChild(0).GetComponent<SkeletonGraphic>().Skeleton.SetAttachment("a", Data.heroidSelected);

        #region Caculate percent hp
        // Here full HP comes from the selected hero's data, not from MainController.fullhp as in
        // CaculaterStar.
        hpPlayer = Data.missionSelected.hero.hp;

        int hp = MainController.Instance.hp;
        float hpCurr = (float)hp / (float)hpPlayer;

        // Star rules: the first star is always lit. More than 75% HP and the max-combo flag each
        // add one more. Example: 60/100 HP with max combo gives 2 stars, and the third slot shows
        // the HP requirement in red with starOff.
        if (hpCurr > 0.75f && GameManager.instance.isMaxCombo)
        {
            panelStageClear.transform.GetChild(1).GetChild(0).gameObject.SetActive(true);
            panelStageClear.transform.GetChild(1).GetChild(0).GetChild(1).GetChild(0).GetComponent<Image>().sprite = starOn;
            panelStageClear.transform.GetChild(1).GetChild(0).GetChild(1).gameObject.SetActive(true);
            panelStageClear.transform.GetChild(1).GetChild(0).GetChild(0).gameObject.SetActive(true);

            yield return new WaitForSeconds(0.5f);

            panelStageClear.transform.GetChild(1).GetChild(1).gameObject.SetActive(true);
            panelStageClear.transform.GetChild(1).GetChild(1).GetChild(1).GetChild(0).GetComponent<Image>().sprite = starOn;
            panelStageClear.transform.GetChild(1).GetChild(1).GetChild(1).gameObject.SetActive(true);
            panelStageClear.transform.GetChild(1).GetChild(1).GetChild(0).gameObject.SetActive(true);

            yield return new WaitForSeconds(0.5f);

            panelStageClear.transform.GetChild(1).GetChild(2).gameObject.SetActive(true);
            panelStageClear.transform.GetChild(1).GetChild(2).GetChild(1).GetChild(0).GetComponent<Image>().sprite = starOn;
            panelStageClear.transform.GetChild(1).GetChild(2).GetChild(1).gameObject.SetActive(true);
            panelStageClear.transform.GetChild(1).GetChild(2).GetChild(0).gameObject.SetActive(true);

            starValue = 3;
        }
        else if(hpCurr > 0.75f && !GameManager.instance.isMaxCombo)
        {
            panelStageClear.transform.GetChild(1).GetChild(0).gameObject.SetActive(true);
            panelStageClear.transform.GetChild(1).GetChild(0).GetChild(1).GetChild(0).GetComponent<Image>().sprite = starOn;
            panelStageClear.transform.GetChild(1).GetChild(0).GetChild(1).gameObject.SetActive(true);
            panelStageClear.transform.GetChild(1).GetChild(0).GetChild(0).gameObject.SetActive(true);

            yield return new WaitForSeconds(0.5f);

            panelStageClear.transform.GetChild(1).GetChild(1).gameObject.SetActive(true);
            panelStageClear.transform.GetChild(1).GetChild(1).GetChild(1).GetChild(0).GetComponent<Image>().sprite = starOn;
            panelStageClear.transform.GetChild(1).GetChild(1).GetChild(1).GetComponent<Text>().text = "More than 75% HP remain";
            panelStageClear.transform.GetChild(1).GetChild(1).GetChild(1).gameObject.SetActive(true);
            panelStageClear.transform.GetChild(1).GetChild(1).GetChild(0).gameObject.SetActive(true);

            yield return new WaitForSeconds(0.5f);

            panelStageClear.transform.GetChild(1).GetChild(2).gameObject.SetActive(true);
            panelStageClear.transform.GetChild(1).GetChild(2).GetChild(1).GetChild(0).GetComponent<Image>().sprite = starOff;
            panelStageClear.transform.GetChild(1).GetChild(2).GetChild(1).GetComponent<Text>().text = "Max combo 20";
            panelStageClear.transform.GetChild(1).GetChild(2).GetChild(1).GetComponent<Text>().color = Color.red;
            panelStageClear.transform.GetChild(1).GetChild(2).GetChild(1).gameObject.SetActive(true);
            panelStageClear.transform.GetChild(1).GetChild(2).GetChild(1).gameObject.SetActive(true);

            starValue = 2;
        }
        else if (GameManager.instance.isMaxCombo)
        {
            panelStageClear.transform.GetChild(1).GetChild(0).gameObject.SetActive(true);
            panelStageClear.transform.GetChild(1).GetChild(0).GetChild(1).GetChild(0).GetComponent<Image>().sprite = starOn;
            panelStageClear.transform.GetChild(1).GetChild(0).GetChild(1).gameObject.SetActive(true);
            panelStageClear.transform.GetChild(1).GetChild(0).GetChild(0).gameObject.SetActive(true);

            yield return new WaitForSeconds(0.5f);

            panelStageClear.transform.GetChild(1).GetChild(1).gameObject.SetActive(true);
            panelStageClear.transform.GetChild(1).GetChild(1).GetChild(1).GetChild(0).GetComponent<Image>().sprite = starOn;
            panelStageClear.transform.GetChild(1).GetChild(1).GetChild(1).GetComponent<Text>().text = "Max combo 20";
            panelStageClear.transform.GetChild(1).GetChild(1).GetChild(1).gameObject.SetActive(true);
            panelStageClear.transform.GetChild(1).GetChild(1).GetChild(0).gameObject.SetActive(true);

            yield return new WaitForSeconds(0.5f);

            panelStageClear.transform.GetChild(1).GetChild(2).gameObject.SetActive(true);
            panelStageClear.transform.GetChild(1).GetChild(2).GetChild(1).GetChild(0).GetComponent<Image>().sprite = starOff;
            panelStageClear.transform.GetChild(1).GetChild(2).GetChild(1).GetComponent<Text>().text = "More than 75% HP remain";
            panelStageClear.transform.GetChild(1).GetChild(2).GetChild(1).GetComponent<Text>().color = Color.red;
            panelStageClear.transform.GetChild(1).GetChild(2).GetChild(1).gameObject.SetActive(true);
            panelStageClear.transform.GetChild(1).GetChild(2).GetChild(1).gameObject.SetActive(true);

            starValue = 2;
        }
        else
        {
            panelStageClear.transform.GetChild(1).GetChild(0).gameObject.SetActive(true);
            panelStageClear.transform.GetChild(1).GetChild(0).GetChild(1).GetChild(0).GetComponent<Image>().sprite = starOn;
            panelStageClear.transform.GetChild(1).GetChild(0).GetChild(1).gameObject.SetActive(true);
            panelStageClear.transform.GetChild(1).GetChild(0).GetChild(0).gameObject.SetActive(true);

            yield return new WaitForSeconds(0.5f);

            panelStageClear.transform.GetChild(1).GetChild(1).gameObject.SetActive(true);
            panelStageClear.transform.GetChild(1).GetChild(1).GetChild(1).GetChild(0).GetComponent<Image>().sprite = starOff;
            panelStageClear.transform.GetChild(1).GetChild(1).GetChild(1).GetComponent<Text>().text = "More than 75% HP remain";
            panelStageClear.transform.GetChild(1).GetChild(1).GetChild(1).GetComponent<Text>().color = Color.red;
            panelStageClear.transform.GetChild(1).GetChild(1).GetChild(1).gameObject.SetActive(true);

            yield return new WaitForSeconds(0.5f);

            panelStageClear.transform.GetChild(1).GetChild(2).gameObject.SetActive(true);
            panelStageClear.transform.GetChild(1).GetChild(2).GetChild(1).GetChild(0).GetComponent<Image>().sprite = starOff;
            panelStageClear.transform.GetChild(1).GetChild(2).GetChild(1).GetComponent<Text>().text = "Max combo 20";
            panelStageClear.transform.GetChild(1).GetChild(2).GetChild(1).GetComponent<Text>().color = Color.red;
            panelStageClear.transform.GetChild(1).GetChild(2).GetChild(1).gameObject.SetActive(true);

            starValue = 1;
        }

        #endregion

        // starValue is final at this point, so CaculateLevel saves the right star count.
        yield return new WaitForSeconds(1.0f);

        CaculateLevel();
        // Unity UI Text rich text renders the size tag, so the time appears in a larger font on
        // its own line.
        panelStageClear.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = "COMPLETE TIME :\n<size=60>" + GameManager.instance.timeCountDown.text + "</size>";
        panelStageClear.transform.GetChild(2).GetChild(1).GetComponent<Text>().text = "Exp: " + Data.missionSelected.mission.exp.ToString();

        panelStageClear.transform.GetChild(2).gameObject.SetActive(true);
        panelStageClear.transform.GetChild(2).GetChild(4).gameObject.SetActive(true);

        // The reward widgets appear one after another, one second apart. Child 4's first child
        // appears before child 3.
        yield return new WaitForSeconds(1);
        panelStageClear.transform.GetChild(4).GetChild(0).gameObject.SetActive(true);
        yield return new WaitForSeconds(1);

        panelStageClear.transform.GetChild(3).gameObject.SetActive(true);
        yield return null;

        // Writes to storage everything CaculateLevel stored in Data, then reports the win with the
        // map, mission, hero and time as text.
        Data.SaveData();
        Manager.Instance.VictoryMission(Data.missionSelected.mission.map + "_mission: " + Data.missionSelected.mission.missionid, "Hero:" + Data.heroidSelected + "_time: " + GameManager.instance.currTime + " second");
    }

    /// <summary>
    /// The guard stops a second run of the sequence. StartCoroutine runs StageClear up to its first
    /// yield right away, which already activates panelStageClear, so a repeated call returns at
    /// once.
    /// </summary>
    public void Victory()
    {
        if (!panelStageClear.activeInHierarchy)
        {
            StartCoroutine(StageClear());
        }
        
    }

    /// <summary>
    /// The first death opens the resurrection offer; OpenResurrection raises countResurrection
    /// before its first yield. Any later death updates energy and goes straight to the defeat
    /// panel.
    /// </summary>
    public void GameOver()
    {
        if (countResurrection < 1)
        {
            if (!panelResurrection.activeInHierarchy)
            {
                StartCoroutine(OpenResurrection());
            }
        }
        else
        {
            DateTimeUtils.instance.UpdateEnergy();

            StartCoroutine(YouAreDead());
        }
    }

    /// <summary>
    /// Fades the defeat panel to 0.85 alpha, shows its two children and reports the loss. Energy is
    /// updated by the callers before this starts.
    /// </summary>
    IEnumerator YouAreDead()
    {
        panelExtraBonus.SetActive(true);
        Color mau;
        do
        {
            mau = panelExtraBonus.GetComponent<Image>().color;
            yield return new WaitForEndOfFrame();
            mau.a += 0.05f;
            panelExtraBonus.GetComponent<Image>().color = mau;
        } while (panelExtraBonus.GetComponent<Image>().color.a < 0.85f);
        panelExtraBonus.transform.GetChild(0).gameObject.SetActive(true);
        panelExtraBonus.transform.GetChild(1).gameObject.SetActive(true);

        Manager.Instance.GameOverMission(Data.missionSelected.mission.map + "_mission: " + Data.missionSelected.mission.missionid, "Hero:" + Data.heroidSelected + "_time: " + GameManager.instance.currTime + " second");
    }
    /// <summary>
    /// Unlike the other outcomes, it shows the panel at once, with no fade.
    /// </summary>
    public void TimeOver()
    {
        DateTimeUtils.instance.UpdateEnergy();

        panelTimeOver.SetActive(true);
    }
    /// <summary>
    /// The count is raised first, so a second GameOver in the same scene skips the offer even while
    /// this fade is still running.
    /// </summary>
    IEnumerator OpenResurrection()
    {
        countResurrection++;
        panelResurrection.SetActive(true);
        Color mau;
        do
        {
            mau = panelResurrection.GetComponent<Image>().color;
            yield return new WaitForEndOfFrame();
            mau.a += 0.05f;
            panelResurrection.GetComponent<Image>().color = mau;
        } while (panelResurrection.GetComponent<Image>().color.a < 0.8f);
        panelResurrection.transform.GetChild(0).gameObject.SetActive(true);

    }

    /* Result screen gameover popup */
    public void ResurrectionExit()
    {
        SoundManager.Instance.PlayAudio(Sound.button);
        // Child 1 is a sub-panel that ResurrectionNo hides again and whose confirm path,
        // ResurrectionYes, leaves for the "Upgrade" scene.
        panelResurrection.transform.GetChild(1).gameObject.SetActive(true);
    }

    public void ResurrectionOK()
    {
        ShowAdsUnity.instance.ShowRewardedAd();
    }

    public void ResurrectionDiamond()
    {
        // Needs at least 5 diamonds. It passes -5 in SaveGeneral's second slot, clears the stop
        // flag, sets startgame and calls HoiSinh to resume play.
        if (int.Parse(Data.GetGeneral()["diamond"].ToString()) >= 5)
        {
            Data.SaveGeneral(0, -5, 0);
            GameManager.isStopAll = false;
            GameManager.startgame = true;
            GameManager.instance.HoiSinh();
        }
        else
        {
            Manager.Instance.OpenPopUp("Notification", "Not enough diamond");
        }
    }

    public void ResurrectionNo()
    {
        SoundManager.Instance.PlayAudio(Sound.button);
        panelResurrection.transform.GetChild(1).gameObject.SetActive(false);
    }

    public void ResurrectionYes()
    {
        SoundManager.Instance.PlayAudio(Sound.button);

        // Time.timeScale is global and stays as it is across scene loads, so it is reset to 1
        // before leaving.
        Time.timeScale = 1;

        // GetInt returns 0 when "noads" was never set, so the interstitial is shown unless the
        // flag is exactly 1.
        if (PlayerPrefs.GetInt("noads") != 1)
        {
            AdmodController.Instance.ShowInterestitial();
        }

        Manager.Instance.LoadingScene("Upgrade");
    }

    /// <summary>
    /// Drops the resurrection offer and goes the same way as a second death: energy update, then
    /// the defeat panel.
    /// </summary>
    public void ResurrectionEXIT()
    {
        panelResurrection.SetActive(false);

        DateTimeUtils.instance.UpdateEnergy();

        StartCoroutine(YouAreDead());
    }

    public void GAMEOVER_MAINMENU()
    {
        SoundManager.Instance.PlayAudio(Sound.button);
        Time.timeScale = 1;

        if (PlayerPrefs.GetInt("noads") != 1)
        {
            AdmodController.Instance.ShowInterestitial();
        }

        Manager.Instance.LoadingScene("Upgrade");
    }

    public void ExtraGold()
    {
        ShowAdsUnity.instance.ExtraBonusGold();
    }

    public void ExtraDiamond()
    {
        ShowAdsUnity.instance.ExtraBonusDiamond();
    }

    public void ExtraEnergy()
    {
        ShowAdsUnity.instance.ExtraBonusEnergy();
    }

    /// <summary>
    /// Hides the button first, so it grants only one bonus per screen. Random.Range with int
    /// arguments excludes the upper bound, so randomchoice is 1, 2 or 3 and the default case never
    /// runs.
    /// </summary>
    public void ForMoreItem()
    {
        watchAdBtn.SetActive(false);
        int randomchoice = UnityEngine.Random.Range(1, 4);
        switch(randomchoice)
        {
            case 1:
                ShowAdsUnity.instance.ExtraBonusGold();
                break;
            case 2:
                ShowAdsUnity.instance.ExtraBonusDiamond();
                break;
            case 3:
                ShowAdsUnity.instance.ExtraBonusEnergy();
                break;
            default:
                break;
        }
    }

    public void RatePopUpOpen()
    {
        // An unset "rategame" reads as 0, so the prompt appears until RateYes stores 1.
        if (PlayerPrefs.GetInt("rategame") != 1)
        {
            panelRateNow.SetActive(true);
        }
    }
    /// <summary>
    /// Opens the store page, closes the prompt and stores 1 so it is never shown again.
    /// </summary>
    public void RateYes()
    {
        string url = "https://play.google.com/store/apps/details?id=com.example.game";
        Application.OpenURL(url);
        panelRateNow.SetActive(false);
        PlayerPrefs.SetInt("rategame", 1);
        PlayerPrefs.Save();
    }

    public void RateNo()
    {
        panelRateNow.SetActive(false);
        // Storing 0 keeps the prompt eligible, so it can return on a later unlock.
        PlayerPrefs.SetInt("rategame", 0);
        PlayerPrefs.Save();
    }
}
