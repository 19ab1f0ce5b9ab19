using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestGame;

// The hero's controls and combat in the gameplay scene, and the support hero.
public class CombatTests
{
	const string UI = "Canvas/UIControll/";
	static MainController Hero => MainController.Instance;
	static float X => Hero.transform.position.x;

	// Mission 1-1 with one wave of one skeleton, played by jord at that level; once the hero has walked in, the
	// skeleton is held (no speed, 10000 hp) that far in front of it.
	static EnemyManager Play(float distance = 12, int level = 1)
	{
		// The level is set before the scene starts, so the hero's stats come from it.
		EnemyManager e = TestGame.Play(new[] { "skeleton" }, before: () => Data.GetDictCharater("jord")["level"] = level)
			.GetComponent<EnemyManager>();
		// With all speeds at 0 and 10000 hp, the skeleton stays put and survives every blow in
		// these tests.
		e.speed = e.maxSpeed = e.minSpeed = 0;
		e.health = e.healthMax = 10000;
		e.transform.position = new Vector3(X + distance, e.transform.position.y, 0);
		return e;
	}

	// Carries out the commands frame by frame; returns the hero's animations in turn, and its highest point.
	static List<string> Watch(out float top, params string[] commands)
	{
		var seen = new List<string> { Hero.skeleton.AnimationName };
		top = Hero.transform.position.y;
		foreach (string c in commands)
		{
			bool wait = c.StartsWith("wait ");
			// "wait n" becomes n / FrameTime frames, rounded. Any other command is a single frame
			// played through Do.
			int frames = wait ? (int)Math.Round(float.Parse(c.Substring(5), CultureInfo.InvariantCulture) / EngineLoop.FrameTime) : 1;
			if (!wait) TestGame.Do(c);
			for (int i = 0; i < frames; i++)
			{
				if (wait) EngineLoop.Step();
				// Only changes are recorded, so an animation held over many frames appears once.
				if (seen[seen.Count - 1] != Hero.skeleton.AnimationName) seen.Add(Hero.skeleton.AnimationName);
				top = Math.Max(top, Hero.transform.position.y);
			}
		}
		return seen;
	}

	[Fact]
	public void Hero_MovesInTheMapJumpsTwiceCombosFourHitsAndItsSwordHitsByItsDamage()
	{
		EnemyManager e = Play();
		// Ten seconds to the left is enough to reach the map's left end, -10.5.
		TestGame.Do("enter " + UI + "Left", "wait 10", "exit " + UI + "Left", "wait 0.1");
		Assert.Equal(-10.5f, X, 3);
		Assert.True(Hero.skeleton.skeleton.FlipX);
		Assert.Equal("idle", Hero.skeleton.AnimationName);
		TestGame.Do("enter " + UI + "Right", "wait 0.5", "exit " + UI + "Right");
		// 0.5 s at 3 units a second moves the hero 1.5 units from -10.5, to about -9.
		Assert.InRange(X, -9f, -8.9f);   // 3 units a second, moved by the physics steps (50 a second)
		Assert.False(Hero.skeleton.skeleton.FlipX);

		// A second jump press while in the air plays jump2.
		Assert.Equal(new[] { "idle", "jump", "jump2", "idle" }, Watch(out float top, "down " + UI + "Jump", "wait 0.4", "down " + UI + "Jump", "wait 2"));
		Assert.True(top > 3.5f);
		Assert.Equal(0, Hero.transform.position.y, 3);
		Assert.True(Hero.isJumping);

		string tap = "tap " + UI + "Attack";
		Assert.Equal(new[] { "idle", "attack1", "attack2", "attack3", "attack4", "idle" },
			Watch(out _, tap, "wait 0.5", tap, "wait 1", tap, "wait 1", tap, "wait 2"));

		e.transform.position = new Vector3(X + 1.2f, e.transform.position.y, 0);
		TestGame.Do(tap, "wait 0.7");
		// A critical hit is 1.8 x the damage: 180.
		Assert.Contains(10000 - e.health, new[] { 100f, 180f });   // the Sword's 1 x the hero's damage (100), or critical
		TestGame.NoErrors();
	}

	[Fact]
	public void SupportHero_ComesAtTheButtonFightsTheFirstEnemyAndLeavesAndTheButtonCoolsDown()
	{
		EnemyManager e = Play(4);
		GameObject sup = GameManager.instance.heroSup;
		TestGame.Do("down " + UI + "Support");
		// The support hero comes in 2 units in front of the hero, and its button starts a 30 s
		// cooldown.
		Assert.InRange(sup.transform.position.x - X, 1.9f, 2.1f);
		Assert.Equal("30", Text(UI + "Support/Time").Substring(0, 2));

		TestGame.Do("wait 2");
		Assert.InRange(e.transform.position.x - sup.transform.position.x, 0, 1);
		TestGame.Do("wait 4");
		Assert.True(e.health < 10000);
		// When it leaves, the support hero is parked at (1000, 1000).
		Assert.Equal(new Vector3(1000, 1000, 0), sup.transform.position);

		// A press during the cooldown brings nothing.
		TestGame.Do("down " + UI + "Support", "wait 1");
		Assert.Equal(1000, sup.transform.position.x);
		TestGame.Do("wait 30");
		Assert.False(Shown(UI + "Support/Time"));
		TestGame.Do("down " + UI + "Support");
		Assert.InRange(sup.transform.position.x - X, 1.9f, 2.1f);
		TestGame.NoErrors();
	}

	// Skill 2 opens at hero level 5, skill 3 at 10 (their lock overlays hide); a skill plays once, then its button
	// waits its cooldown (5, 8, 12 s) with the overlay counting down.
	[Theory]
	[InlineData(1, 1, 5)]
	[InlineData(5, 2, 8)]
	[InlineData(10, 3, 12)]
	public void Skills_UnlockAtLevels5And10AndEachCoolsDown(int level, int skill, float cooldown)
	{
		Play(level: level);
		Assert.Equal(level < 5, Shown(UI + "LockSkill2"));
		Assert.Equal(level < 10, Shown(UI + "LockSkill3"));
		// Below level 5, skill 2's button does nothing.
		if (level < 5) Assert.Equal(new[] { "idle" }, Watch(out _, "down " + UI + "skill2", "wait 1"));
		string button = UI + "skill" + skill;
		// The second press falls inside the cooldown, so the skill plays only once.
		Assert.Equal(new[] { "idle", "skill" + skill, "idle" }, Watch(out _, "down " + button, "wait 1.5", "down " + button, "wait 1"));
		Assert.True(Game.Find(button + "/Cooldown").GetComponent<Image>().fillAmount < 1);
		// For skill 1: 2.5 s already passed + 2.1 = 4.6 s, before the 5 s cooldown ends, so the
		// timer shows. After 2.4 s more (7 s in all) it is gone.
		TestGame.Do("wait " + (cooldown - 2.9f).ToString(CultureInfo.InvariantCulture));
		Assert.True(Shown(button + "/Time"));
		TestGame.Do("wait 2.4");
		Assert.False(Shown(button + "/Time"));
		Assert.False(Shown(button + "/Cooldown"));
		TestGame.NoErrors();
	}

	// The enemies' other blows (Hit and HitForce: in the test below) lower the hero's hp and its bar too: by its damage,
	// or 5% of full hp three times when a boss grabs it (HitFollow).
	[Theory]
	[InlineData("HitForceSkeleton")]
	[InlineData("HitFollow")]
	public void EnemyBlowsLowerTheHerosHpAndBar(string blow)
	{
		Play();
		int full = Hero.fullhp;
		Hero.SendMessage(blow, blow == "HitForceSkeleton" ? new SendDamage(100, 1) : new GameObject("Boss"));
		TestGame.Do("wait 3.5");
		// Each grab blow is 5% of full hp, divided as integers. With full at 1000 that is 3 x 50 =
		// 150.
		Assert.Equal(blow == "HitFollow" ? full - 3 * (full * 5 / 100) : full - 100, Hero.hp);
		Assert.Equal((float)Hero.hp / full, Game.Find("Canvas/InfoPlayer/Hp").GetComponent<Image>().fillAmount, 4);
		TestGame.NoErrors();
	}

	[Fact]
	public void BlowsAreBlockedWhileASkillOrTheHitPlays_BloodBelow30Percent_DeathAtZero()
	{
		Play();
		int hp = Hero.hp;
		TestGame.Do("down " + UI + "skill1");
		Hero.SendMessage("Hit", 100);
		// While a skill plays the hero takes no damage, and the invulnerable mark shows.
		Assert.Equal(hp, Hero.hp);
		Assert.True(Shown("invulnerable"));

		TestGame.Do("wait 1.2");
		float x = X;
		Hero.SendMessage("HitForce", 100);
		// The second HitForce comes while the hit plays, so only 100 is taken.
		Hero.SendMessage("HitForce", 100);
		Assert.Equal(hp - 100, Hero.hp);
		Assert.Equal((float)Hero.hp / Hero.fullhp, Game.Find("Canvas/InfoPlayer/Hp").GetComponent<Image>().fillAmount, 4);
		TestGame.Do("wait 0.5");
		Assert.True(X < x - 0.5f);   // thrown back

		TestGame.Do("wait 1.2");
		// This leaves hp one above 30% of full; the next 2 take it below, which shows the blood.
		Hero.SendMessage("Hit", Hero.hp - Hero.fullhp * 3 / 10 - 1);
		Assert.False(Shown("Canvas/Blood"));
		Hero.SendMessage("Hit", 2);
		TestGame.Do("wait 0.1");
		Assert.True(Shown("Canvas/Blood"));
		Hero.SendMessage("Hit", Hero.hp);
		TestGame.Do("wait 0.1");
		Assert.True(Hero.isDie);
		Assert.Equal("die", Hero.skeleton.AnimationName);
		TestGame.NoErrors();
	}

	// A boss's grab that takes the last hp kills the hero, which lets go of the boss.
	[Fact]
	public void BossGrab_KillsAHeroBelow15Percent()
	{
		Play();
		// At 10% of full hp, the three 5% grab blows (15%) take the last of it.
		Hero.hp = Hero.fullhp / 10;
		Hero.SendMessage("HitFollow", new GameObject("Boss"));
		TestGame.Do("wait 3.5");
		Assert.True(Hero.isDie);
		Assert.False(Hero.isFollowBoss);
		Assert.Equal("die", Hero.skeleton.AnimationName);
		TestGame.NoErrors();
	}

	// A blow during the hold attack's first part cuts it; once the hit has played, the attack button's hold (AttackHold1)
	// starts it again.
	[Fact]
	public void HoldAttack_StartsAgainAfterABlowCutIt()
	{
		Play();
		Hero.AttackHold1();
		Assert.Equal("hold1", Hero.skeleton.AnimationName);
		Hero.SendMessage("HitForce", 100);
		TestGame.Do("wait 1.5");
		Hero.AttackHold1();
		Assert.Equal("hold1", Hero.skeleton.AnimationName);
		TestGame.NoErrors();
	}

	// A key is read in the frame it comes in, whether that frame holds a physics step (5 frames of 6) or not: A and D
	// start the hero, their release stops it.
	[Fact]
	public void Keys_StartAndStopTheHeroInEveryFrame()
	{
		Play();
		// Six rounds cover every frame of the 6-frame cycle of physics steps.
		for (int i = 0; i < 6; i++)
		{
			TestGame.Do("key D");
			Assert.True(Hero.moveRight);
			TestGame.Do("wait 0.1");
			Assert.False(Hero.moveRight);
		}
		TestGame.NoErrors();
	}

	// MonkeyKing's test combo: a click plays its four skills queued, then stand; a click while they play is ignored.
	[Fact]
	public void MonkeyKingCombo_AClickWhileItPlaysIsIgnored()
	{
		TestGame.Start("ChooseHero");
		GameObject g = new GameObject("MonkeyKing");
		test t = g.AddComponent<test>();
		t.ske = g.AddComponent<Spine.Unity.SkeletonAnimation>();
		t.skill1 = "skill1"; t.skill2 = "skill2"; t.skill3 = "skill3"; t.skill4 = "skill4"; t.stand = "stand";
		EngineLoop.Step();
		// The four skills play queued; 1.5 s in, skill 2 is playing.
		Input.Press(KeyCode.Mouse0);
		EngineLoop.Run(1.5f);
		Assert.Equal("skill2", t.ske.AnimationName);
		// This click comes while the combo plays and changes nothing.
		Input.Press(KeyCode.Mouse0);
		EngineLoop.Run(1);
		Assert.Equal("skill3", t.ske.AnimationName);
		EngineLoop.Run(2.5f);
		Assert.Equal("stand", t.ske.AnimationName);
		// Once the combo is back at stand, a click starts it over from skill 1.
		Input.Press(KeyCode.Mouse0);
		EngineLoop.Step();
		Assert.Equal("skill1", t.ske.AnimationName);
		TestGame.NoErrors();
	}

	// A blow that throws the hero back stops at the level's left end, on the ground.
	[Fact]
	public void ThrownBack_StopsAtTheLevelsEndOnTheGround()
	{
		Play();
		// Only 0.1 inside minX, so the throw back is clamped there.
		Hero.transform.position = new Vector3(Hero.minX + 0.1f, 0, 0);
		Hero.SendMessage("HitForce", 100);
		TestGame.Do("wait 1");
		Assert.Equal(Hero.minX, X);
		Assert.Equal(0, Hero.transform.position.y, 2);
		TestGame.NoErrors();
	}

	// A tap during an attack queues the next one of the four; a tap after it starts over; a tap during a skill does
	// nothing. In the air, a tap strikes hovering, a second one strikes again, then the hero falls striking.
	[Theory]
	[InlineData("tap, wait 1.5, tap, wait 2", "attack1 idle attack1 idle")]
	[InlineData("skill, wait 0.3, tap, wait 2, tap, wait 1.5", "skill1 idle attack1 idle")]
	[InlineData("jump, wait 0.3, tap, wait 2.5", "jump jumpattack1 jumpattack3 idle")]
	[InlineData("jump, wait 0.3, tap, wait 0.5, tap, wait 3", "jump jumpattack1 jumpattack2 jumpattack3 idle")]
	public void ComboOrder(string input, string animations)
	{
		Play();
		// The shorthand is expanded to full commands and split on ", ".
		string[] commands = input.Replace("tap", "tap " + UI + "Attack").Replace("jump", "down " + UI + "Jump").Replace("skill", "down " + UI + "skill1").Split(", ");
		// Watch always begins with the current animation, hence the leading "idle".
		Assert.Equal("idle " + animations, string.Join(" ", Watch(out _, commands)));
		TestGame.NoErrors();
	}

	// The hub's equipment shows on the hero in play (jord: the weapon on its axe slot, the armor as its skin), and its
	// stats and the item supports chosen for survival (+20% hp, atk, speed) make its hp (raised by its defence), damage
	// and speed.
	[Fact]
	public void Equipment_FromTheHubShowsOnTheHero_StatsAndItemSupportsMakeHpDamageAndSpeed()
	{
		TestGame.Start("ChooseHero");
		Data.SaveMissionComplete("map2", "2-1", 0, "normal");
		TestGame.Do("tap Canvas/ButtonNext", "wait 0.5", "tap Canvas/PanelChooseHero/Box/Yes", "wait 0.5",
			"tap Panel/Menu/Upgrade", "wait 2", "tap Panel/Upgrade/Inventory/Tabs/ToggleWeapon",
			"tap Panel/Upgrade/Inventory/Scroll/Viewport/Content/9", "tap Panel/Upgrade/Detail/Equip", "wait 0.5",
			"tap Panel/Upgrade/Back", "wait 2", "tap Panel/Menu/Survival", "wait 2", "tap Panel/Survival/Maps/1",
			"tap Panel/Survival/Buff/Items/hp", "tap Panel/Survival/Buff/Items/atk", "tap Panel/Survival/Buff/Items/speed",
			"tap Panel/Survival/Reward/Gold", "tap Panel/Survival/Play", "wait 3");
		Assert.Equal("axe3", Hero.skeleton.skeleton.Attachments["axe copy"]);
		Assert.Equal("shield1", Hero.skeleton.skeleton.Skin.Name);
		// The atk support adds 20%: 115 + 23 = 138.
		Assert.Equal(115 + 23, Hero.damage);
		// (1300 + 260) / (1 - 0.28 / 1.28) = 1560 / 0.78125 = 1996.8, cut to 1996.
		Assert.Equal((int)((1300 + 260) / (1 - 0.28f / 1.28f)), Hero.hp);
		float x = X;
		TestGame.Do("enter " + UI + "Right", "wait 1", "exit " + UI + "Right");
		// 3 x 1.2 = 3.6 units in the second.
		Assert.InRange(X - x, 3.6f, 3.7f);   // 3 units a second, +20%
		TestGame.NoErrors();
	}
}
