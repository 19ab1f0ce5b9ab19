/*
 * Exposes the most recently awakened instance through a static accessor, and parses JSON text
 * assets under Resources "Torvania/" into dictionaries, logging each requested name.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

public class LoadItem : MonoBehaviour {

	public static LoadItem _instance;

	public static LoadItem instance()
	{
		if(_instance == null)
		{
			return null;
		}
		else
		{
			return _instance;
		}
	}

	void Awake()
	{
		_instance = this;
		print("instance");
	}

	public Dictionary<string,object> Load(string item){
		print(item);
		TextAsset file = Resources.Load <TextAsset> ("Torvania/"+item);
		return Json.Deserialize(file.text) as Dictionary<string, object>;
	}
}
