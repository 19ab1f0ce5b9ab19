using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using MiniJSON;

//the game's data: the catalogues read by InitGameData and the save (dict_data, the parsed dat.dat)
//save: {"general":{diamond,gold,energy,id,warehouse:[item]}, "<heroid>":[{character:{unlock,selected,charid,level,exp}},{item:[item]},{mission_c:[{normal:[m]},{hard:[m]},{legend:[m]}]}]}
//item = {id (unique instance id), itemid (catalogue id), type, level}, m = {map, mission, star}
public static class Data
{
	public static List<helm> helms;
	public static List<boot> boots;
	public static List<armor> armors;
	public static List<glove> gloves;
	public static List<pant> pants;
	public static List<ring> rings;
	public static List<weapon> weapons;
	public static List<hero> heros;
	public static List<itemsupport> list_itemsupports;
	public static Dictionary<string,object> dict_data;
	public static Dictionary<string,object> dict_map;
	public static MissionSelected missionSelected;
	public static heroselected heroSelected;
	public static string heroidSelected = "jord";
	
	public static Dictionary<string,object> GetGeneral(){
		return dict_data["general"] as Dictionary<string,object>;
	}
	
	//gold, diamond and energy are added (negative to spend); the callers check and cap
	public static void SaveGeneral(int gold, int diamond, int energy){
		Dictionary<string,object> general = GetGeneral();
		general["gold"] = int.Parse(general["gold"].ToString()) + gold;
		general["diamond"] = int.Parse(general["diamond"].ToString()) + diamond;
		general["energy"] = int.Parse(general["energy"].ToString()) + energy;
	}
	
	public static Dictionary<string,object> GetDictCharater(string heroid){
		return HeroPart(heroid, "character")["character"] as Dictionary<string,object>;
	}
	
	public static List<Dictionary<string,object>> GetDictItemEquip(string heroid){
		return ListOf(HeroPart(heroid, "item"), "item");
	}
	
	public static void SetDicItemEquip(string heroid, List<Dictionary<string,object>> items){
		HeroPart(heroid, "item")["item"] = items;
	}
	
	public static List<Dictionary<string,object>> GetWarehouse(){
		return ListOf(GetGeneral(), "warehouse");
	}
	
	public static void SetWarehouse(List<Dictionary<string,object>> items){
		GetGeneral()["warehouse"] = items;
	}
	
	//the missions unlocked in a difficulty, in the order they were unlocked (the last one is the current one)
	public static List<Dictionary<string,object>> GetDifficultMissionComplete(string heroid, string difficult){
		List<object> mission_c = HeroPart(heroid, "mission_c")["mission_c"] as List<object>;
		foreach(object o in mission_c){
			Dictionary<string,object> d = o as Dictionary<string,object>;
			if(d != null && d.ContainsKey(difficult)){
				return ListOf(d, difficult);
			}
		}
		return null;
	}
	
	//records the stars of a mission of the selected hero (star 0: only unlock it), keeping the best;
	//returns 0 when the mission had no star before (newly completed: the caller unlocks the next one), else 1
	public static int SaveMissionComplete(string map, string missionid, int star, string difficult){
		List<Dictionary<string,object>> list = GetDifficultMissionComplete(heroidSelected, difficult);
		Dictionary<string,object> m = list.Find(x => x["map"].ToString() == map && x["mission"].ToString() == missionid);
		if(m == null){
			m = new Dictionary<string,object>();
			m["map"] = map;
			m["mission"] = missionid;
			m["star"] = star;
			list.Add(m);
			return 0;
		}
		int old = int.Parse(m["star"].ToString());
		if(star > old){
			m["star"] = star;
		}
		return old == 0 ? 0 : 1;
	}
	
	public static void SaveAttributeHero(int level, int exp, string heroid){
		Dictionary<string,object> character = GetDictCharater(heroid);
		character["level"] = level;
		character["exp"] = exp;
	}
	
	//the items taken go to the warehouse at level 1
	public static void TakeItem(List<itemdrop> items){
		List<Dictionary<string,object>> warehouse = GetWarehouse();
		foreach(itemdrop item in items){
			Dictionary<string,object> it = new Dictionary<string,object>();
			it["id"] = NewItemId();
			it["itemid"] = item.id;
			it["type"] = item.type;
			it["level"] = 1;
			warehouse.Add(it);
		}
	}
	
	public static void SaveData(){
		if(dict_data == null){
			return;
		}
		File.WriteAllText(Application.persistentDataPath + "/dat.dat", new WriteHandler().Encrypt(Json.Serialize(dict_data)));
	}
	
	//the element of the hero's list that holds the key (character, item or mission_c)
	private static Dictionary<string,object> HeroPart(string heroid, string key){
		foreach(object o in dict_data[heroid] as List<object>){
			Dictionary<string,object> d = o as Dictionary<string,object>;
			if(d != null && d.ContainsKey(key)){
				return d;
			}
		}
		return null;
	}
	
	//the parsed List<object> is replaced once by a List<Dictionary>, so each call returns the same instances
	private static List<Dictionary<string,object>> ListOf(Dictionary<string,object> owner, string key){
		List<Dictionary<string,object>> list = owner[key] as List<Dictionary<string,object>>;
		if(list == null){
			list = new List<Dictionary<string,object>>();
			foreach(object o in owner[key] as List<object>){
				list.Add(o as Dictionary<string,object>);
			}
			owner[key] = list;
		}
		return list;
	}
	
	//one more than the largest item id in the warehouse and the heroes' items
	private static string NewItemId(){
		int max = 0;
		List<Dictionary<string,object>> all = new List<Dictionary<string,object>>(GetWarehouse());
		foreach(string key in dict_data.Keys){
			if(key != "general"){
				all.AddRange(GetDictItemEquip(key));
			}
		}
		foreach(Dictionary<string,object> it in all){
			int id;
			if(int.TryParse(it["id"].ToString(), out id) && id > max){
				max = id;
			}
		}
		return (max + 1).ToString();
	}
}
