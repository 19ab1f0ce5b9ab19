/*
 * Plays the hero picker and the Upgrade hub through the host's tap, wait and show commands, then
 * checks the saved data behind each screen. Hub boots, selects jord and may change the save
 * through a callback before loading Upgrade, so the scene reads the changed values when it starts.
 * SaveGeneral is given amounts to add, not totals: the energy and gold setups here compute deltas
 * from the known defaults. Prices, stamps and energy are traced from the default 5000 gold, 50
 * diamonds and 100 energy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using Xunit;
using static TestGame;

// The menus: choose a hero (ChooseHero), and the hub (Upgrade): top bar, settings, navigation, inventory, shop, energy.
public class MenuTests
{
	/// <summary>
	/// Path of the inventory's item list; an item's id is appended to reach its entry.
	/// </summary>
	const string Items = "Panel/Upgrade/Inventory/Scroll/Viewport/Content/";

	/// <summary>
	/// Writes a time as year#month#day#hour#minute#second with no zero padding, the form the hub's
	/// PlayerPrefs time keys are written in here.
	/// </summary>
	static string Stamp(DateTime d) => d.Year + "#" + d.Month + "#" + d.Day + "#" + d.Hour + "#" + d.Minute + "#" + d.Second;
	/// <summary>
	/// Finds jord's equipped item with that id. List.Find gives null when there is none.
	/// </summary>
	static Dictionary<string, object> Equipped(string id) => Data.GetDictItemEquip("jord").Find(x => x["id"].ToString() == id);

	/// <summary>
	/// A warehouse entry at level 1, for adding items to the save before the hub loads.
	/// </summary>
	static Dictionary<string, object> Item(string id, string itemid, string type)
		=> new Dictionary<string, object> { { "id", id }, { "itemid", itemid }, { "type", type }, { "level", 1 } };

	// The hub of jord (the save's selected hero) after the boot scene, with the save changed first as the test asks.
	static void Hub(Action before = null)
	{
		TestGame.Start();
		Data.heroidSelected = "jord";
		// Runs after boot has loaded the save but before Upgrade loads, so the hub reads the
		// changed data.
		if (before != null) before();
		Manager.Instance.LoadingScene("Upgrade");
		// One frame lets the new scene start before the first tap.
		EngineLoop.Step();
	}

	[Fact]
	public void ChooseHero_FirstPickUnlocksThatHeroLocksTheOthersAndOpensTheHub()
	{
		TestGame.Start("ChooseHero");
		// Before any pick, the info panel shows the default hero's 1300 hp. Tapping ruin then
		// shows ruin's level-1 stats.
		Assert.Contains("Canvas/Right/Info/Hp/Value: \"1300\"", TestGame.Do("show"));
		string ruin = TestGame.Do("tap Canvas/Left/ruin", "show");
		foreach (string shown in new[] { "LEVEL 1", "Exp/Value: \"0\"", "Def/Value: \"25\"", "Hp/Value: \"1000\"", "Atk/Value: \"130\"" })
			Assert.Contains(shown, ruin);
		TestGame.Do("tap Canvas/ButtonNext", "wait 0.5", "tap Canvas/PanelChooseHero/Box/Yes", "wait 0.5");
		Assert.Equal("Upgrade", Scene());
		Assert.Equal("ruin", Data.heroidSelected);
		// picktuong set to 1 marks the free first pick as used. Unlock 0 means unlocked, so only
		// ruin is open.
		Assert.Equal(1, PlayerPrefs.GetInt("picktuong"));
		foreach (string id in Build.HeroIds)
			Assert.Equal(id == "ruin" ? 0 : 1, int.Parse(Data.GetDictCharater(id)["unlock"].ToString()));
		TestGame.NoErrors();
	}

	[Fact]
	public void ChooseHero_LockedHeroCostsAMillionGold()
	{
		TestGame.Start("ChooseHero");
		// With the first pick used up, a locked hero must be bought.
		PlayerPrefs.SetInt("picktuong", 1);
		TestGame.Do("tap Canvas/Left/kuang", "tap Canvas/ButtonNext", "wait 0.5", "tap Canvas/PanelBuyHero/Box/Buy");
		Assert.Equal("Not enough golds", Popup());
		Assert.Equal(1, int.Parse(Data.GetDictCharater("kuang")["unlock"].ToString()));

		// Adds the difference, so gold is exactly 1,000,000. The purchase leaves 0.
		Data.SaveGeneral(1000000 - General("gold"), 0, 0);
		TestGame.Do("tap Canvas/ButtonNext", "wait 0.5", "tap Canvas/PanelBuyHero/Box/Buy");
		Assert.Equal("Success!", Popup());
		Assert.Equal(0, General("gold"));
		Assert.Equal(0, int.Parse(Data.GetDictCharater("kuang")["unlock"].ToString()));
		TestGame.Do("tap Canvas/ButtonNext", "wait 0.5");
		Assert.Equal("Upgrade", Scene());
		TestGame.NoErrors();
	}

	[Fact]
	public void ChooseHero_AHeroWithEveryNormalMissionOpenAndNoHardOneShowsItsLastMission()
	{
		TestGame.Start();
		Data.heroidSelected = "jord";
		// Every normal mission is done for jord and no hard one is, so the picker shows the last
		// mission, 5-10.
		foreach (Map m in Manager.Instance.maps) foreach (Mission mission in m.listMission) Data.SaveMissionComplete(m.id, mission.id, 0, "normal");
		Manager.Instance.LoadingScene("ChooseHero");
		EngineLoop.Step();
		Assert.Contains("Mission 5-10", Text("Canvas/Right/Info/Level"));
		TestGame.NoErrors();
	}

	[Fact]
	public void Hub_ShowsTheTopBarSwitchesSoundAndMusicAndLeadsToTheOtherScenes()
	{
		Hub();
		string screen = TestGame.Do("show");
		// Top bar at the new save's defaults.
		foreach (string shown in new[] { "Gold/Value: \"5000\"", "Diamond/Value: \"50\"", "Energy/Value: \"100/100\"" }) Assert.Contains(shown, screen);

		TestGame.Do("tap Panel/Menu/Setting", "tap Panel/Setting/Box/Sound", "tap Panel/Setting/Box/Music");
		Assert.True(SoundManager.Instance.audioSound.mute && SoundManager.Instance.audioMusic.mute);
		// A stored 1 means muted; tapping sound again stores 2 and unmutes it.
		Assert.Equal(new[] { 1, 1 }, new[] { PlayerPrefs.GetInt("sound"), PlayerPrefs.GetInt("music") });
		// The fanpage button only leaves an OpenURL entry in the log.
		Assert.Contains("OpenURL: https://fanpage.example/game", Logged("tap Panel/Setting/Box/Fanpage"));
		TestGame.Do("tap Panel/Setting/Box/Sound", "tap Panel/Setting/Box/Close");
		Assert.False(SoundManager.Instance.audioSound.mute);
		Assert.Equal(2, PlayerPrefs.GetInt("sound"));

		foreach (string[] way in new[] { new[] { "Campaign", "ChooseMission" }, new[] { "Challenge", "ChooseChallenge" }, new[] { "Heroes", "ChooseHero" } })
		{
			// The key is deleted first, so its return proves this tap wrote the leave time.
			PlayerPrefs.DeleteKey("totaltimewhenout");
			TestGame.Do("tap Panel/Menu/" + way[0], "wait 0.2");
			Assert.Equal(way[1], Scene());
			Assert.True(PlayerPrefs.HasKey("totaltimewhenout"));
			// The challenge scene is left through its own Back button. The others return by
			// loading Upgrade directly.
			if (way[1] == "ChooseChallenge") TestGame.Do("tap Canvas/Back", "wait 0.2");
			else Manager.Instance.LoadingScene("Upgrade");
			Assert.NotNull(Game.Find("Panel/Menu"));
		}
		TestGame.NoErrors();
	}

	[Fact]
	public void Inventory_EquipsAWeaponUpgradesItAndSavesIt()
	{
		Hub();
		TestGame.Do("tap Panel/Menu/Upgrade", "wait 2", "tap Panel/Upgrade/Inventory/Tabs/ToggleWeapon", "tap " + Items + "9",
			"tap Panel/Upgrade/Detail/Equip", "wait 0.5");
		string screen = TestGame.Do("show");
		// Equipping item 9 puts axe3 in the weapon slot and sends the old weapon, item 1 (axe2),
		// back to the list. Attack becomes 115.
		Assert.Contains("Panel/Upgrade/Hero/Slots/9: [Torvania/item/weapon/axe3]", screen);
		Assert.Contains(Items + "1: [Torvania/icon/weapon/axe2]", screen);
		Assert.Contains("Panel/Upgrade/Hero/Atk: \"115\"", screen);
		// The hero's Spine skin swaps the weapon attachment to axe3 at once.
		Assert.Equal("axe3", Game.Find("Panel/HeroDisplay/jord").GetComponent<SkeletonGraphic>().Skeleton.Attachments["axe copy"]);

		TestGame.Do("tap Panel/Upgrade/Detail/Upgrade", "wait 0.5");
		// The upgrade cost 1200 (5000 → 3800), which is 1000 × 1.2^1 at level 1. It raised attack
		// 115 → 121.
		Assert.Equal("3800", Text("Panel/Top/Gold/Value"));
		Assert.Equal("121", Text("Panel/Upgrade/Hero/Atk"));
		Assert.Equal("2/30", Text("Panel/Upgrade/Detail/Item/Level/Text"));

		// Restart reloads from the save, so these checks show the equip and upgrade were written
		// to disk.
		TestGame.Restart();
		Assert.Equal(2, int.Parse(Equipped("9")["level"].ToString()));
		Assert.Contains(Data.GetWarehouse(), x => x["id"].ToString() == "1");
		Assert.Equal(3800, General("gold"));
		TestGame.NoErrors();
	}

	[Fact]
	public void Inventory_AccessoriesFillFourSlotsAndAnotherHerosItemIsRefused()
	{
		Hub(() =>
		{
			// Adds a ring, a boot and a weapon that belongs to another hero to the warehouse.
			Data.GetWarehouse().AddRange(new[] { Item("20", "ring1", "ring"), Item("21", "boot1", "boot"), Item("22", "blade3", "weapon") });
		});
		TestGame.Do("tap Panel/Menu/Upgrade", "wait 2", "tap Panel/Upgrade/Inventory/Tabs/ToggleAccesories");
		foreach (string id in new[] { "10", "11", "12", "20", "21" }) TestGame.Do("tap " + Items + id, "tap Panel/Upgrade/Detail/Equip", "wait 0.5");
		// Of the five accessories tried, only four are equipped (10, 11, 12, 21) next to the
		// weapon and armor. Ring 20 stays in the warehouse.
		Assert.Equal(new[] { "1", "2", "10", "11", "12", "21" }, Data.GetDictItemEquip("jord").Select(x => x["id"].ToString()));
		Assert.Contains(Data.GetWarehouse(), x => x["id"].ToString() == "20");

		string screen = TestGame.Do("tap Panel/Upgrade/Inventory/Tabs/ToggleWeapon", "tap " + Items + "22", "show");
		// Another hero's weapon shows whose it is and offers no Equip button.
		Assert.Contains("Panel/Upgrade/Detail/Only: \"<size=23>This item only for</size>\nruin\"", screen);
		Assert.DoesNotContain("Panel/Upgrade/Detail/Equip", screen);
		TestGame.NoErrors();
	}

	[Fact]
	public void Inventory_UpgradeCostsGoldAtTheItemsLevelAndStopsAt30()
	{
		Hub(() => Equipped("1")["level"] = 29);
		// Cost at level 29 is 1000 × 1.2^29, cut to an int, far above the 5000 gold held.
		int cost = (int)(1000 * Mathf.Pow(1.2f, 29));
		TestGame.Do("tap Panel/Menu/Upgrade", "wait 2", "tap Panel/Upgrade/Hero/Slots/1", "tap Panel/Upgrade/Detail/Upgrade", "wait 0.5");
		Assert.Equal(cost.ToString(), Text("Panel/Upgrade/Detail/Upgrade/Cost"));
		Assert.Equal("Not enough gold", Popup());
		Assert.Equal(29, int.Parse(Equipped("1")["level"].ToString()));

		// Adds exactly the cost, so the upgrade brings gold back to 5000 and the item to 30. At 30
		// the Upgrade button is hidden.
		Data.SaveGeneral(cost, 0, 0);
		string screen = TestGame.Do("tap Panel/Upgrade/Detail/Upgrade", "wait 0.5", "show");
		Assert.Equal(30, int.Parse(Equipped("1")["level"].ToString()));
		Assert.Equal(5000, General("gold"));
		Assert.Contains("Level/Text: \"30/30\"", screen);
		Assert.DoesNotContain("Panel/Upgrade/Detail/Upgrade", screen);
		TestGame.NoErrors();
	}

	[Fact]
	public void Shop_TradesDiamondsForGoldAndPacksAndBonusGrantNothing()
	{
		Hub();
		string log = Logged("tap Panel/Menu/Shop", "wait 3", "tap Panel/Shop/Bar/Tabs/ToggleGold", "tap Panel/Shop/Packs/Gold/Pack50",
			"tap Panel/YesNo/Box/Yes", "tap Panel/Shop/Bar/Tabs/ToggleDiamon", "tap Panel/Shop/Packs/Diamond/diamond_pack1",
			"tap Panel/Shop/Bonus", "wait 6");
		// The 50-diamond gold pack took every diamond and gave 200,000 gold (5000 → 205,000). The
		// diamond pack and the bonus only log their calls.
		Assert.Equal(new[] { 205000, 0 }, new[] { General("gold"), General("diamond") });
		Assert.Equal("205000", Text("Panel/Top/Gold/Value"));
		Assert.Contains("IAP.BuyConsumable(diamond_pack1)", log);
		Assert.Contains("AdmodController.Bonus", log);
		TestGame.NoErrors();
	}

	[Fact]
	public void Shop_EnergyCostsDiamondsAndIsRefusedWithoutThem()
	{
		Hub();
		TestGame.Do("tap Panel/Menu/Shop", "wait 3", "tap Panel/Shop/Bar/Tabs/ToggleEnergy", "tap Panel/Shop/Packs/Energy/Pack100");
		// 50 diamonds are not enough for the 100 pack.
		Assert.Equal("Not enough diamond", Popup());
		// Saying No spends nothing.
		TestGame.Do("tap Panel/Shop/Packs/Energy/Pack20", "tap Panel/YesNo/Box/No");
		Assert.Equal(new[] { 50, 100 }, new[] { General("diamond"), General("energy") });
		TestGame.Do("tap Panel/Shop/Packs/Energy/Pack20", "tap Panel/YesNo/Box/Yes");
		// The 20-diamond pack gives 40 energy. 140/100 shows a purchase can go above the cap of
		// 100 that regeneration stops at.
		Assert.Equal(new[] { 30, 140 }, new[] { General("diamond"), General("energy") });
		Assert.Equal("140/100", Text("Panel/Top/Energy/Value"));
		TestGame.NoErrors();
	}

	// A top bar's "+" opens the shop in place of the upgrade or the survival panel (the buffs picked there dropped).
	[Fact]
	public void Shop_FromTheTopBarTakesThePlaceOfTheUpgradeOrSurvivalPanel()
	{
		Hub();
		TestGame.Do("tap Panel/Menu/Upgrade", "wait 2", "tap Panel/Top/Gold/Plus", "wait 4");
		// Shown checks whether the panel is on screen: the shop is shown and the upgrade panel
		// hidden.
		Assert.True(Shown("Panel/Shop"));
		Assert.False(Shown("Panel/Upgrade"));

		TestGame.Do("tap Panel/Shop/Back", "wait 3", "tap Panel/Menu/Survival", "wait 3", "tap Panel/Survival/Buff/Items/hp",
			"tap Panel/Top/Diamond/Plus", "wait 4");
		Assert.True(Shown("Panel/Shop"));
		Assert.False(Shown("Panel/Survival"));
		// The hp buff picked in the survival panel is cleared when the shop takes its place.
		Assert.Empty(Data.missionSelected.itemSupports);
		TestGame.NoErrors();
	}

	// The hub after the player has been away that many minutes with that much energy.
	static void Away(int minutes, int energy)
	{
		Hub(() =>
		{
			// Energy is brought from the default 100 to the wanted value, and the leave time is
			// set that many minutes back.
			Data.SaveGeneral(0, 0, energy - 100);
			PlayerPrefs.SetString("totaltimewhenout", Stamp(DateTime.Now.AddMinutes(-minutes)));
		});
		// The wait lets the hub add the away energy before the checks.
		TestGame.Do("wait 0.1");
	}

	[Fact]
	public void Energy_AddsTheMinutesAwayAndOneAMinuteWithTheCountdown()
	{
		Away(30, 50);
		// 30 minutes away turns 50 into 81. The countdown to the next point starts near one
		// minute.
		Assert.Equal(81, General("energy"));
		Assert.Matches("^(00:5[89]|01:00)$", Text("Panel/Top/Energy/Timer"));
		// Moving the stored "time" stamp a second back lets the next tick add one point, 81 → 82.
		PlayerPrefs.SetString("time", Stamp(DateTime.Now.AddSeconds(-1)));
		TestGame.Do("wait 0.1");
		Assert.Equal("82/100", Text("Panel/Top/Energy/Value"));
		TestGame.NoErrors();
	}

	[Fact]
	public void Energy_StopsAt100()
	{
		Away(60, 95);
		// 95 plus 60 minutes away stops at 100, and the timer then shows the spaced "00 : 00".
		Assert.Equal(100, General("energy"));
		Assert.Equal("00 : 00", Text("Panel/Top/Energy/Timer"));
		TestGame.NoErrors();
	}
}
