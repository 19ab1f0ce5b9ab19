/*
 * Runs the mission picker: Awake routes every SelectLevel button to ChooseLevel, and Start shows
 * the top bar, picks a default support hero and opens the normal difficulty. ButtonDifficult and
 * the map arrows set mapIndex and redraw through ShowMap, which clears any pick. ChooseLevel
 * records the pick and shows its details. ButtonPlay then needs both levelSelected and
 * Data.missionSelected from that pick to charge energy, set Manager.currentMission and load
 * gameplay.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//the ChooseMission scene: the missions of a map (one SelectLevel each), the ones unlocked in the difficulty playable;
//a pick fills Data.missionSelected (SelectLevel.OnClickEvent), Play spends its energy and loads gameplay
public class UIChooseMissionManager : MonoBehaviour
{
	[SerializeField]
	private Transform Top;
	[SerializeField]
	private Text mapName;
	[SerializeField]
	private SelectLevel[] listLevel;
	[SerializeField]
	private Transform panelInfo;
	[SerializeField]
	private Text difficultText;
	[SerializeField]
	private Text supportText;
	private string[] listHeroid = { "jord", "ruin", "blaze", "kuang" };
	private int mapIndex;
	private string difficult = "normal";
	private string herosupportid;
	private SelectLevel levelSelected;

	private void Awake()
	{
		foreach (SelectLevel level in listLevel)
		{
			// A per-iteration copy, so each listener calls ChooseLevel with its own SelectLevel.
			SelectLevel _level = level;
			level.GetComponent<Button>().onClick.AddListener(delegate {
				ChooseLevel(_level);
			});
		}
	}

	private void Start()
	{
		if (!SoundManager.Instance.musicOff)
		{
			SoundManager.Instance.PlayBgSound(Sound.mainBg);
		}
		ShowInformationTop();
		// The first id in listHeroid other than the selected hero: with "jord" selected this gives
		// "ruin", and with any other hero it gives "jord".
		herosupportid = System.Array.Find(listHeroid, x => x != Data.heroidSelected);
		supportText.text = "Support: " + herosupportid;
		ButtonDifficult("normal");
		Manager.Instance.LogScreen();
	}

	public void ShowInformationTop()
	{
		Top.GetChild(0).GetComponent<Text>().text = Data.GetGeneral()["gold"].ToString();
		Top.GetChild(1).GetComponent<Text>().text = Data.GetGeneral()["diamond"].ToString();
		Top.GetChild(2).GetComponent<Text>().text = Data.GetGeneral()["energy"].ToString() + "/100";
	}

	//shows the map of the last mission unlocked in the difficulty
	public void ButtonDifficult(string _difficult)
	{
		difficult = _difficult;
		difficultText.text = difficult.ToUpper();
		List<Dictionary<string, object>> list_mission_complete = Data.GetDifficultMissionComplete(Data.heroidSelected, difficult);
		mapIndex = 0;
		// The last record is the latest unlocked mission, so the screen opens on its map; an empty
		// list, or a map id that is not in maps, falls back to the first map.
		if (list_mission_complete.Count > 0)
		{
			string map = list_mission_complete[list_mission_complete.Count - 1]["map"].ToString();
			mapIndex = Mathf.Max(0, Manager.Instance.maps.FindIndex(x => x.id == map));
		}
		ShowMap();
	}

	public void ButtonNextMap()
	{
		// These bounds keep mapIndex a valid index, since ShowMap reads maps[mapIndex] directly.
		if (mapIndex < Manager.Instance.maps.Count - 1)
		{
			mapIndex++;
			ShowMap();
		}
	}

	public void ButtonPrevMap()
	{
		if (mapIndex > 0)
		{
			mapIndex--;
			ShowMap();
		}
	}

	public void ButtonSupport(string heroid)
	{
		SoundManager.Instance.PlayAudio(Sound.select);
		herosupportid = heroid;
		supportText.text = "Support: " + herosupportid;
	}

	void ShowMap()
	{
		Map map = Manager.Instance.maps[mapIndex];
		mapName.text = map.name;
		List<Dictionary<string, object>> list_mission_complete = Data.GetDifficultMissionComplete(Data.heroidSelected, difficult);
		for (int i = 0; i < listLevel.Length; i++)
		{
			// Slots beyond the map's mission count are hidden; missions beyond the slot count are
			// not shown.
			if (i >= map.listMission.Count)
			{
				listLevel[i].gameObject.SetActive(false);
				continue;
			}
			Mission mission = map.listMission[i];
			listLevel[i].gameObject.SetActive(true);
			listLevel[i].Setvalue(map.id, mission.id, mission.des, mission.exp, mission.gold, mission.energy, new List<itemdrop>(mission.itemdrops));
			Dictionary<string, object> complete = list_mission_complete.Find(x => x["map"].ToString() == map.id && x["mission"].ToString() == mission.id);
			// Any record, even one with star 0, unlocks the button; without a record the lock
			// child (1) shows.
			listLevel[i].GetComponent<Button>().interactable = complete != null;
			listLevel[i].transform.GetChild(0).GetComponent<Text>().text = mission.id;
			listLevel[i].transform.GetChild(1).gameObject.SetActive(complete == null);
			int star = complete != null ? int.Parse(complete["star"].ToString()) : 0;
			// For example, star 2 shows "**-"; star must stay within 0..3, since a negative repeat
			// count throws.
			listLevel[i].transform.GetChild(2).GetComponent<Text>().text = complete != null ? new string('*', star) + new string('-', 3 - star) : string.Empty;
		}
		// A map or difficulty change drops the pick, so Play does nothing until a mission is
		// chosen again.
		levelSelected = null;
		panelInfo.gameObject.SetActive(false);
	}

	public void ChooseLevel(SelectLevel level)
	{
		// Called before the pick is stored, because ButtonPlay's energy check reads
		// Data.missionSelected rather than levelSelected.
		level.OnClickEvent();
		levelSelected = level;
		panelInfo.GetChild(0).GetComponent<Text>().text = "Mission " + level.missionid;
		panelInfo.GetChild(1).GetComponent<Text>().text = level.des;
		panelInfo.GetChild(2).GetComponent<Text>().text = "Exp: " + level.exp + "  Gold: " + level.gold + "  Energy: " + level.energy;
		panelInfo.gameObject.SetActive(true);
	}

	public void ButtonPlay()
	{
		if (levelSelected == null)
		{
			return;
		}
		SoundManager.Instance.PlayAudio(Sound.button);
		// Equal energy is enough, and 12 energy against a cost of 5 leaves 7; the cost is taken
		// only after the gameplay state is set, and nothing here writes it to disk.
		if (int.Parse(Data.GetGeneral()["energy"].ToString()) >= Data.missionSelected.mission.energy)
		{
			Data.missionSelected.mission.difficult = difficult;
			Data.missionSelected.herosupportid = herosupportid;
			Manager.Instance.currentMission = Manager.Instance.maps.Find(x => x.id == levelSelected.map).listMission.Find(x => x.id == levelSelected.missionid);
			Data.SaveGeneral(0, 0, -Data.missionSelected.mission.energy);
			Manager.Instance.LoadingScene("gameplay");
		}
		else
		{
			Manager.Instance.OpenPopUp("Notification", "Not enough energy\nBuy more or wait Energy recovery (1 energy per minute)");
		}
	}

	public void ButtonBack()
	{
		SoundManager.Instance.PlayAudio(Sound.button);
		Manager.Instance.LoadingScene("Upgrade");
	}
}
