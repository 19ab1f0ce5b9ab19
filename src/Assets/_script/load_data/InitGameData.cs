/*
 * Loads the game's fixed tables from JSON text assets and fills the static Data fields at startup,
 * then keeps this object alive across scene loads. Awake works as a singleton guard: a second copy
 * destroys its own GameObject before loading anything. Each Load* method calls Load with an asset
 * name, takes one named array from the root object, and copies each entry's fields into a typed
 * record. GetData reads the player's saved data from persistent storage instead, seeding it on
 * first run from the bundled data asset via DictionaryToString and getDataHero. Quitting or
 * pausing passes control to Data.SaveData.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;
using System.Text;
using MiniJSON;

public class InitGameData : MonoBehaviour
{
	/// <summary>
	/// Set by the first Awake; any later copy finds it non-null and removes itself.
	/// </summary>
	public static InitGameData Instance;
	/// <summary>
	/// Used by GetData to decrypt the saved file, so it must be created before GetData runs.
	/// </summary>
	private WriteHandler wr;
	
	private void Awake() {
		if(Instance != null){
			Destroy(this.gameObject);
		} else {
			wr = new WriteHandler();
			Instance = this;
			DontDestroyOnLoad(this.gameObject);
			// Each call replaces a whole Data field. A missing asset or key throws here and stops
			// the loads that follow, so later fields stay unset.
			Data.helms = LoadHelms();
			Data.boots = LoadBoots();
			Data.armors = LoadArmors();
			Data.gloves = LoadGloves();
			Data.pants = LoadPants();
			Data.weapons = LoadWeapons();
			Data.dict_data = GetData();
			Data.heros = LoadHeros();
			Data.rings = LoadRings();
			Data.dict_map = Load ("maps");
			Data.missionSelected = new MissionSelected();
			Data.list_itemsupports = LoadItemSupport();
		}
	}
	
	/// <summary>
	/// Resources.Load returns null for a missing asset, so file.text throws. A JSON root that is
	/// not an object makes the cast yield null.
	/// </summary>
	public Dictionary<string,object> Load(string item){
		TextAsset file = Resources.Load <TextAsset> ("Torvania/data/"+item);
		return Json.Deserialize(file.text) as Dictionary<string, object>;
	}
	
	/// <summary>
	/// Each array element is looked up by the key "skill" plus its 1-based position: the first
	/// element must hold "skill1", the third "skill3". Reordering entries breaks the lookup. Stats
	/// use int.Parse, so a non-numeric value throws.
	/// </summary>
	public List<itemsupport> LoadItemSupport(){
		
		Dictionary<string,object> dict = Load("itemsupport");
		List<object> array = dict["array"] as List<object>;
		
		
		List<itemsupport> list = new List<itemsupport>();
		
		int k = 1;
		foreach(object o in array){
			Dictionary<string,object> obj = o as Dictionary<string, object>;
			Dictionary<string,object> it = obj["skill"+k] as Dictionary<string, object>;
			k++;
			itemsupport item = new itemsupport();
			item.id = it["id"].ToString();
			item.hp = int.Parse(it["hp"].ToString());
			item.atk = int.Parse(it["atk"].ToString());
			item.def = int.Parse(it["def"].ToString());
			item.speedatk = int.Parse(it["speedatk"].ToString());
			item.cost = int.Parse(it["cost"].ToString());
			list.Add(item);
		}
		return list;
	}
	/// <summary>
	/// int.TryParse leaves a stat at 0 when its value is not an integer, instead of throwing. The
	/// JSON keys "plusdef" and "plushp" map to defplus and hpplus.
	/// </summary>
	public List<helm> LoadHelms(){
		
		Dictionary<string,object> dict = Load("helms");
		List<object> array = dict["helm"] as List<object>;
		
		List<helm> list = new List<helm>();
		
		foreach(object o in array){
			Dictionary<string,object> it = o as Dictionary<string, object>;
			helm item = new helm();
			int.TryParse(it["def"].ToString(),out item.def);
			int.TryParse( it["plusdef"].ToString(), out item.defplus);
			int.TryParse(it["hp"].ToString(),out item.hp);
			int.TryParse(it["plushp"].ToString(),out item.hpplus);
			item.hero = it["hero"].ToString();
			item.itemdesc = it["helm_desc"].ToString();
			item.itemid = it["helm_id"].ToString();
			item.itemname = it["helm_name"].ToString();
			list.Add(item);
		}
		return list;
	}
	/// <summary>
	/// Follows the same pattern as LoadHelms, with "boot_"-prefixed id, name and desc keys.
	/// </summary>
	public List<boot> LoadBoots(){
		
		Dictionary<string,object> dict = Load("boots");
		List<object> array = dict["boot"] as List<object>;
		
		List<boot> list = new List<boot>();
		
		foreach(object o in array){
			Dictionary<string,object> it = o as Dictionary<string, object>;
			boot item = new boot();
			int.TryParse(it["def"].ToString(),out item.def);
			int.TryParse( it["plusdef"].ToString(), out item.defplus);
			int.TryParse(it["hp"].ToString(),out item.hp);
			int.TryParse(it["plushp"].ToString(),out item.hpplus);
			item.hero = it["hero"].ToString();
			item.itemdesc = it["boot_desc"].ToString();
			item.itemid = it["boot_id"].ToString();
			item.itemname = it["boot_name"].ToString();
			list.Add(item);
		}
		return list;
	}
	public List<armor> LoadArmors(){
		
		Dictionary<string,object> dict = Load("armors");
		List<object> array = dict["armor"] as List<object>;
		
		List<armor> list = new List<armor>();
		
		foreach(object o in array){
			Dictionary<string,object> it = o as Dictionary<string, object>;
			armor item = new armor();
			int.TryParse(it["def"].ToString(),out item.def);
			int.TryParse( it["plusdef"].ToString(), out item.defplus);
			int.TryParse(it["hp"].ToString(),out item.hp);
			int.TryParse(it["plushp"].ToString(),out item.hpplus);
			item.hero = it["hero"].ToString();
			item.itemdesc = it["armor_desc"].ToString();
			item.itemid = it["armor_id"].ToString();
			item.itemname = it["armor_name"].ToString();
			list.Add(item);
		}
		return list;
	}
	/// <summary>
	/// Besides defence and hp, reads atk and plusatk into atk and atkplus.
	/// </summary>
	public List<glove> LoadGloves(){
		
		Dictionary<string,object> dict = Load("gloves");
		List<object> array = dict["glove"] as List<object>;
		
		List<glove> list = new List<glove>();
		
		foreach(object o in array){
			Dictionary<string,object> it = o as Dictionary<string, object>;
			glove item = new glove();
			int.TryParse(it["def"].ToString(),out item.def);
			int.TryParse( it["plusdef"].ToString(), out item.defplus);
			int.TryParse(it["hp"].ToString(),out item.hp);
			int.TryParse(it["plushp"].ToString(),out item.hpplus);
			int.TryParse( it["atk"].ToString(), out item.atk);
			int.TryParse(it["plusatk"].ToString(),out item.atkplus);
			item.hero = it["hero"].ToString();
			item.itemdesc = it["glove_desc"].ToString();
			item.itemid = it["glove_id"].ToString();
			item.itemname = it["glove_name"].ToString();
			list.Add(item);
		}
		return list;
	}
	public List<pant> LoadPants(){
		
		Dictionary<string,object> dict = Load("pants");
		List<object> array = dict["pant"] as List<object>;
		
		List<pant> list = new List<pant>();
		
		foreach(object o in array){
			Dictionary<string,object> it = o as Dictionary<string, object>;
			pant item = new pant();
			int.TryParse(it["def"].ToString(),out item.def);
			int.TryParse( it["plusdef"].ToString(), out item.defplus);
			int.TryParse(it["hp"].ToString(),out item.hp);
			int.TryParse(it["plushp"].ToString(),out item.hpplus);
			item.hero = it["hero"].ToString();
			item.itemdesc = it["pant_desc"].ToString();
			item.itemid = it["pant_id"].ToString();
			item.itemname = it["pant_name"].ToString();
			list.Add(item);
		}
		return list;
	}
	/// <summary>
	/// Ring entries use unprefixed "id", "name" and "desc" keys.
	/// </summary>
	public List<ring> LoadRings(){
		
		Dictionary<string,object> dict = Load("rings");
		List<object> array = dict["ring"] as List<object>;
		
		List<ring> list = new List<ring>();
		
		foreach(object o in array){
			Dictionary<string,object> it = o as Dictionary<string, object>;
			ring item = new ring();
			int.TryParse(it["def"].ToString(),out item.def);
			int.TryParse( it["plusdef"].ToString(), out item.defplus);
			int.TryParse(it["hp"].ToString(),out item.hp);
			int.TryParse(it["plushp"].ToString(),out item.hpplus);
			item.hero = it["hero"].ToString();
			item.itemdesc = it["desc"].ToString();
			item.itemid = it["id"].ToString();
			item.itemname = it["name"].ToString();
			list.Add(item);
		}
		return list;
	}
	/// <summary>
	/// Reads the "accesories" asset but expects a "pant" array with pant_ keys, and builds pant
	/// records.
	/// </summary>
	public List<pant> LoadAccessories(){
		
		Dictionary<string,object> dict = Load("accesories");
		List<object> array = dict["pant"] as List<object>;
		
		List<pant> list = new List<pant>();
		
		foreach(object o in array){
			Dictionary<string,object> it = o as Dictionary<string, object>;
			pant item = new pant();
			int.TryParse(it["def"].ToString(),out item.def);
			int.TryParse( it["plusdef"].ToString(), out item.defplus);
			int.TryParse(it["hp"].ToString(),out item.hp);
			int.TryParse(it["plushp"].ToString(),out item.hpplus);
			item.hero = it["hero"].ToString();
			item.itemdesc = it["pant_desc"].ToString();
			item.itemid = it["pant_id"].ToString();
			item.itemname = it["pant_name"].ToString();
			list.Add(item);
		}
		return list;
	}
	/// <summary>
	/// Reads only attack stats, so weapon defence and hp keep their defaults.
	/// </summary>
	public List<weapon> LoadWeapons(){
		
		Dictionary<string,object> dict = Load("weapons");
		List<object> array = dict["weapon"] as List<object>;
		
		List<weapon> list = new List<weapon>();
		
		foreach(object o in array){
			Dictionary<string,object> it = o as Dictionary<string, object>;
			weapon item = new weapon();
			int.TryParse(it["atk"].ToString(),out item.atk);
			int.TryParse( it["plusatk"].ToString(), out item.atkplus);
			item.hero = it["hero"].ToString();
			item.itemdesc = it["weapon_desc"].ToString();
			item.itemid = it["weapon_id"].ToString();
			item.itemname = it["weapon_name"].ToString();
			list.Add(item);
		}
		return list;
	}
	/// <summary>
	/// Base stats are parsed as int and growth values ("plus…") as float. Either one stays 0 when
	/// parsing fails.
	/// </summary>
	public List<hero> LoadHeros(){
		Dictionary<string,object> dict = Load("heros");
		List<object> array = dict["hero"] as List<object>;
		
		List<hero> list = new List<hero>();
		
		foreach(object o in array){
			Dictionary<string,object> it = o as Dictionary<string, object>;
			hero h = new hero();
			int.TryParse(it["atk"].ToString(), out h.atk);
			int.TryParse(it["def"].ToString(), out h.def);
			int.TryParse(it["hp"].ToString(), out h.hp);
			float.TryParse(it["plusatk"].ToString(), out h.plusatk);
			float.TryParse(it["plusdef"].ToString(), out h.plusdef);
			float.TryParse(it["plushp"].ToString(), out h.plushp);
			h.id = it["id"].ToString();
			h.name = it["name"].ToString();
			h.desc = it["desc"].ToString();
			h.type = it["type"].ToString();
			list.Add(h);
		}
		
		return list;
	}
	
	
	/// <summary>
	/// With no save file, renders the bundled "data" asset to JSON, writes it to dat.dat, and
	/// parses that same string. Otherwise reads the whole file, passes it through wr.Decrypt, and
	/// parses the result.
	/// </summary>
	public Dictionary<string, object> GetData()
	{
		
		
		string str = string.Empty;
		string path = Application.persistentDataPath + "/dat.dat";
		if (!File.Exists(path))
		{
			
			// FileMode.Create makes the file in the app's persistent data folder.
			FileStream fs = new FileStream(path, FileMode.Create);
			StreamWriter sw = new StreamWriter(fs, Encoding.UTF8);
			

			// DictionaryToString keeps only the fields it knows, so extra keys in the bundled
			// asset are dropped from the seed file.
			str = DictionaryToString(Load("data"));

			sw.WriteLine(str);//将内容写入文件
			sw.Flush();
			fs.Close();
		}
		else
		{
			FileStream fs = new FileStream(path, FileMode.Open);
			StreamReader sw = new StreamReader(fs);
			
			str = sw.ReadToEnd();
			str = wr.Decrypt(str);
			print(str);
			fs.Close();
		}
		

		// Returns null when the text is not a JSON object.
		return Json.Deserialize(str) as Dictionary<string, object>;
		
		
	}
	
	/// <summary>
	/// Builds JSON by string concatenation in the shape
	/// {"general":{diamond,gold,energy,id,warehouse:[…]},"jord":[…],"ruin":[…],"blaze":[…],"kuang":[…]}.
	/// Numeric fields go through int.Parse, so a non-integer value throws.
	/// </summary>
	public string DictionaryToString(Dictionary<string,object> dict){
		
		string str = "{";
		
		//general
		string _gen = "\"general\":{ ";
		Dictionary<string, object> general = dict["general"] as Dictionary<string, object>;
		_gen += "\"diamond\":"+int.Parse(general["diamond"].ToString()) +",";
		_gen += "\"gold\":"+int.Parse(general["gold"].ToString()) +",";
		_gen += "\"energy\":"+int.Parse(general["energy"].ToString()) ;
		_gen += ",";
		_gen += "\"id\":\""+general["id"].ToString() +"\",";
		
		//warehouse
		List<object> warehouse = general["warehouse"] as List<object>;
		_gen += "\"warehouse\":[ ";
		foreach(Dictionary<string,object> item in warehouse){
			_gen += "{\"id\":\""+item["id"].ToString()  + "\",\"itemid\":\""+item["itemid"].ToString()+"\",\"type\":\""+item["type"].ToString()+"\",\"level\":"+int.Parse(item["level"].ToString())+"},";
		}
		
		// Drops the trailing comma after the last warehouse entry. With an empty warehouse it
		// drops the space after "[ " instead, so "[ " becomes "[" and then "[]}".
		_gen = _gen.Substring(0, _gen.Length -1);
		_gen += "]}";
		
		str += _gen;

		//jord
		str += "," + getDataHero(dict,"jord");
		//ruin
		str += "," + getDataHero(dict,"ruin");
		//blaze
		str += "," + getDataHero(dict,"blaze");
		//kuang
		str += "," + getDataHero(dict,"kuang");
		
		// The four hero names are fixed, and a missing one throws KeyNotFoundException.
		str +="}";
		return str;
	}
	
	
	/// <summary>
	/// The hero's value must be a list whose index 0 holds "character", index 1 "item" and index 2
	/// "mission_c". The output is "name":[{character},{item},{mission_c}] in that order.
	/// </summary>
	private string getDataHero(Dictionary<string,object> dict,string hero){
		string str = "\""+hero+"\":[";
		
		//character
		string char_total = "{";
		char_total += "\"character\":{ ";
		List<object> heroes = dict[hero] as List<object>;
		Dictionary<string,object> _characters = (heroes[0]as Dictionary<string,object>)["character"] as Dictionary<string, object>;
		List<object> _item = (heroes[1] as Dictionary<string,object>)["item"] as List<object>;
		List<object> _mission_c = (heroes[2] as Dictionary<string,object>)["mission_c"] as List<object>;
		
		char_total += "\"unlock\":"+int.Parse(_characters["unlock"].ToString()) +",";
		char_total += "\"selected\":"+int.Parse(_characters["selected"].ToString()) +",";
		char_total += "\"charid\":\""+_characters["charid"].ToString() +"\",";
		char_total += "\"level\":"+int.Parse(_characters["level"].ToString()) +",";
		char_total += "\"exp\":"+int.Parse(_characters["exp"].ToString()) +",";
		
		// Removes the comma after exp, then closes both the character object and its wrapper.
		char_total = char_total.Substring(0, char_total.Length -1);
		char_total += "}},";
		
		
		//items
		string items = "{";
		items += "\"item\":[ ";
		
		foreach(object item in _item){
			Dictionary<string, object> _item1 = item as Dictionary<string, object>;

			items +="{";
			items += "\"id\":\""+_item1["id"].ToString() + "\",";
			items += "\"itemid\":\""+_item1["itemid"].ToString() + "\",";
			items += "\"type\":\""+_item1["type"].ToString() + "\",";
			items += "\"level\":"+int.Parse(_item1["level"].ToString()) + "";
			items += "},";
		}

		// Uses the same trailing-comma trim as the warehouse, so an empty item list becomes "[]".
		items = items.Substring(0, items.Length -1);
		items += "]},";
		
		//mission_c
		string missions = "{";
		missions += "\"mission_c\":[ ";
		// Mission groups are matched by position: first "normal", second "hard", third "legend". A
		// fourth entry indexes past the split array and throws IndexOutOfRangeException.
		string keys = "normal,hard,legend";
		int count = 0;
		
		foreach(object mission in _mission_c){
			string key = keys.Split(new char[]{','})[count];
			List<object> missionn = (mission as Dictionary<string,object>)[key] as List<object>;

			missions += "{\""+key+"\":[ ";
			count++;
			foreach(object item in missionn){
				Dictionary<string,object> _mission1 = item as Dictionary<string, object>;
				
				missions +="{";
				missions += "\"map\":\""+_mission1["map"].ToString() + "\",";
				missions += "\"mission\":\""+_mission1["mission"].ToString() + "\",";
				missions += "\"star\":"+int.Parse(_mission1["star"].ToString()) + "";
				missions += "},";
			}
			// Trims the comma after this group's last mission. The space after "[ " makes an empty
			// group come out as "[]".
			missions = missions.Substring(0, missions.Length -1);
			missions += "]},";
		}

		// Trims the comma after the last group. An empty mission_c list becomes "[]".
		missions = missions.Substring(0, missions.Length -1);
		missions += "]}";
		
		str += char_total;
		str += items;
		
		str += missions;
		
		
		// Closes the three-object array opened with the hero name.
		str += "]";
		return str;
	}
	
	void OnApplicationQuit()
	{
		// Saves progress when the application exits.
		Data.SaveData();
	}
	
	void OnApplicationPause()
	{
		// Unity sends this message on pause transitions, so progress is saved whenever the app is
		// backgrounded.
		Data.SaveData();
	}
}
