/*
 * Boots the game on an empty save and checks the save round trip, then exercises the Data store
 * directly. Its lists and dictionaries are handed out live, mission clears are recorded per hero,
 * taken items go into the warehouse, and the ObServerDispatcher listener extensions are checked
 * with a throwing listener. Each test starts from TestGame.Start, and Restart reloads the same
 * save directory. That lets a later assertion see what the earlier run wrote.
 */
using System.Collections.Generic;
using System.IO;
using ObServerDispatcher;
using UnityEngine;
using Xunit;
using static TestGame;

// The boot scene loads the data files and the save, shows the title, and saves on quit.
public class BootTests
{
	[Fact]
	public void FirstStartCreatesTheSaveAndTheNextStartReadsItBack()
	{
		string dir = TestGame.NewSave();
		// Starts from the "boot" scene itself rather than the default, so the data loading and
		// title screen run as on a real first launch.
		TestGame.Start("boot", false);
		TestGame.Do("wait 2");
		Assert.Contains("Canvas/Intro: \"DARK RISING\"", TestGame.Do("show"));
		// On the first start the save file is expected to be plain text beginning with "{".
		Assert.StartsWith("{", File.ReadAllText(Path.Combine(dir, "dat.dat")));
		Assert.Equal(4, Data.heros.Count);
		Data.SaveGeneral(250, -5, -10);

		// Restart quits, which saves, and boots again; the rewritten file is then expected not to
		// begin with "{".
		TestGame.Restart();
		string saved = File.ReadAllText(Path.Combine(dir, "dat.dat"));
		Assert.False(saved.StartsWith("{"));
		// The totals are the first-start amounts plus the deltas passed above: gold 5000 + 250,
		// diamond 50 - 5, energy 100 - 10.
		Assert.Equal(new[] { 5250, 45, 90 }, new[] { General("gold"), General("diamond"), General("energy") });
		TestGame.NoErrors();
	}

	[Fact]
	public void DataKeepsLiveDictionariesAndAddsDeltas()
	{
		TestGame.Start();
		// Each call returns the same dictionary objects, so edits made through a returned list
		// need no write-back.
		Assert.Same(Data.GetWarehouse()[0], Data.GetWarehouse()[0]);
		Assert.Same(Data.GetDictItemEquip("jord")[0], Data.GetDictItemEquip("jord")[0]);
		Data.GetDictCharater("ruin")["unlock"] = 0;
		Assert.Equal(0, Data.GetDictCharater("ruin")["unlock"]);

		// Moves one warehouse item onto jord's equipment, then saves and restarts; the item must
		// be found by its "id" only in the equipment list.
		Dictionary<string, object> item = Data.GetWarehouse()[0];
		Data.GetWarehouse().Remove(item);
		Data.GetDictItemEquip("jord").Add(item);
		Data.SaveData();
		TestGame.Restart();
		Assert.Contains(Data.GetDictItemEquip("jord"), x => x["id"].ToString() == item["id"].ToString());
		Assert.DoesNotContain(Data.GetWarehouse(), x => x["id"].ToString() == item["id"].ToString());
	}

	[Fact]
	public void MissionCompletionReportsTheFirstClearOnlyAndKeepsTheBestStar()
	{
		TestGame.Start();
		Data.heroidSelected = "jord";
		// The first clear of a mission returns 0 and a repeat returns nonzero, whatever star count
		// is passed.
		Assert.Equal(0, Data.SaveMissionComplete("map1", "1-1", 2, "normal"));
		Assert.NotEqual(0, Data.SaveMissionComplete("map1", "1-1", 1, "normal"));
		Assert.Equal(0, Data.SaveMissionComplete("map1", "1-2", 0, "normal"));
		List<Dictionary<string, object>> normal = Data.GetDifficultMissionComplete("jord", "normal");
		// The replay with 1 star did not lower the stored 2.
		Assert.Equal("2", normal.Find(x => x["mission"].ToString() == "1-1")["star"].ToString());
		// A newly cleared mission is appended at the end of the hero's list for that difficulty.
		Assert.Equal("1-2", normal[normal.Count - 1]["mission"].ToString());
		// Clears are stored under the selected hero only, so ruin has no record of 1-2.
		Assert.Empty(Data.GetDifficultMissionComplete("ruin", "normal").FindAll(x => x["mission"].ToString() == "1-2"));

		int before = Data.GetWarehouse().Count;
		// Two taken items land at the end of the warehouse in the order given, each with its own
		// "id" and with the drop's id kept as "itemid".
		Data.TakeItem(new List<itemdrop> { new itemdrop { id = "axe3", type = "weapon" }, new itemdrop { id = "ring1", type = "ring" } });
		List<Dictionary<string, object>> warehouse = Data.GetWarehouse();
		Assert.Equal(before + 2, warehouse.Count);
		Assert.NotEqual(warehouse[before]["id"].ToString(), warehouse[before + 1]["id"].ToString());
		Assert.Equal("axe3", warehouse[before]["itemid"].ToString());
	}

	class Listener : MonoBehaviour { }

	[Fact]
	public void AListenerThatThrowsIsDroppedAndTheOthersStillHear()
	{
		TestGame.Start();
		Listener sender = new GameObject("sender").AddComponent<Listener>();
		int heard = 0, thrown = 0;
		// This listener throws on its first call; after two posts it has run once, so it was
		// removed, while the other listener heard both posts.
		sender.RegisterListener(EventID.enemy_dead, (c, p) => { thrown++; throw new System.Exception("gone"); });
		sender.RegisterListener(EventID.enemy_dead, (c, p) => heard++);
		sender.PostEvent(EventID.enemy_dead, sender.gameObject);
		sender.PostEvent(EventID.enemy_dead, sender.gameObject);
		Assert.Equal(1, thrown);
		Assert.Equal(2, heard);
	}
}
