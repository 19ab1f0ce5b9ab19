/*
 * Holds one mission's settings for a level button and, on click, copies them into
 * Data.missionSelected together with the selected hero.
 */
using System.Collections.Generic;
using UnityEngine;

public class SelectLevel : MonoBehaviour {
    public string map;
    public string missionid;
    public string des;
    public int exp;
    public int gold;
    public int energy;
    public List<itemdrop> itemdrops;
    public void Setvalue(string _map, string _id, string _des, int _exp, int _gold, int _energy, List<itemdrop> _itemdrops) {
        map = _map;
        missionid = _id;
        des = _des;
        exp = _exp;
        gold = _gold;
        itemdrops = _itemdrops;
        energy = _energy;
    }
    /// <summary>
    /// Plays the selection sound and overwrites the shared mission selection. Nothing here starts
    /// the mission.
    /// </summary>
    public void OnClickEvent() {
        SoundManager.Instance.PlayAudio(Sound.selectMis);
        Data.missionSelected.mission.exp = exp;
        Data.missionSelected.mission.map = map;
        Data.missionSelected.mission.missionid = missionid;
        Data.missionSelected.mission.gold = gold;
        Data.missionSelected.mission.energy = energy;
        // The list reference is assigned, not copied, so later changes to it appear in both
        // places.
        Data.missionSelected.itemdrops = itemdrops;
        Data.missionSelected.hero = Data.heroSelected;
    }
}
