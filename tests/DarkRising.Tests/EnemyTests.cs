/*
 * Drives single-wave missions in the test host to check how each kind of enemy and boss moves,
 * hurts the hero, takes hits, dies and goes back to the pool. Each test starts a mission through
 * Play. It then moves time on with TestGame.Do waits or single EngineLoop.Step frames, and reads
 * the shared singletons MainController, GameManager and PoolingSystem between them. Chance
 * outcomes such as critical hits, staggers and drops are forced by Seed just before the hit that
 * draws them. Any wait in between could use up the seeded draws, so Seed must come right before
 * the SendMessage call. Most tests finish with TestGame.NoErrors.
 */
using System;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestGame;

// The enemies and bosses of the maps' waves, each through its prefab as the host registers it.
public class EnemyTests
{
	// Mission 1-1 played with one wave of this enemy, until it has come out.
	static GameObject Play(string enemy) => TestGame.Play(new[] { enemy });

	/// <summary>
	/// Read fresh from the MainController singleton on every use, so a value saved before a wait
	/// can be compared with the one after it.
	/// </summary>
	static int HeroHp => MainController.Instance.hp;

	// Seeds Random so that the next draws are the wanted ones.
	static void Seed(Func<System.Random, bool> wanted)
	{
		// Tries seeds 0, 1, 2… until a fresh System.Random meets the predicate, then gives that
		// seed to UnityEngine.Random. Each r.Next call in the predicate stands for the next draw
		// in order, so r.Next(0, 100) >= 0 holds for any seed and only passes over the first draw.
		// The search never ends if no seed fits. The predicate matches the game's draws only if
		// UnityEngine.Random in the host draws as System.Random does for the same seed.
		int seed = 0;
		while (!wanted(new System.Random(seed))) seed++;
		UnityEngine.Random.InitState(seed);
	}

	/// <summary>
	/// A popup is looked up by its type name, and its text is read from that object's Canvas/Text
	/// child.
	/// </summary>
	static string Popup(string type) => Text(type + "/Canvas/Text");

	[Fact]
	public void MeleeWalkerStrikesTakesTheHerosBlowsDiesAndGoesBackToThePool()
	{
		GameObject e = Play("skeleton");
		EnemyManager m = e.GetComponent<EnemyManager>();
		// The skeleton starts at 300 health at the default difficulty; a later test multiplies
		// this by 4.
		Assert.Equal(300, m.health);
		int hp = HeroHp;
		TestGame.Do("wait 12");
		// After 12 seconds it has walked up to the hero and stands between 0.5 and 2.6 units away
		// on x, its striking distance.
		Assert.InRange(Math.Abs(e.transform.position.x - MainController.Instance.transform.position.x), 0.5f, 2.6f);
		Assert.True(HeroHp <= hp - 30);   // its sword, 30 a strike

		// Puts the enemy 1.2 units ahead of the hero so the hero's attack button reaches it.
		e.transform.position = MainController.Instance.transform.position + new Vector3(1.2f, -0.324f, 0);
		float health = m.health;
		TestGame.Do("tap Canvas/UIControll/Attack", "wait 0.3");
		Assert.True(m.health < health);
		// A hit shows either the normal damage popup or the critical one, depending on the roll.
		Assert.True(Game.Find("hpEnemy") != null || Game.Find("critDam") != null);
		TestGame.Do("wait 1");

		Seed(r => r.Next(0, 100) >= 0 && r.Next(0, 100) >= 1 && r.Next(0, 100) < 80);   // crit roll, no item, coins
		// 1000 is more than the skeleton's 300 health, so this one message kills it.
		e.SendMessage("Hit", 1000f);
		// The kill counter reads kills over the wave's enemy count, so "1/1" shows the one-enemy
		// wave is done.
		Assert.Contains("1/1", Text("Canvas/KillAllEnemies/Text"));
		Assert.NotNull(Game.Find("coin"));
		Assert.Empty(GameManager.instance.listEnemy);
		TestGame.Do("wait 2");
		Assert.False(e.activeSelf);
		// Two seconds after death the enemy is inactive and back under the pool holder named after
		// it.
		Assert.Equal("skeleton", e.transform.parent.name);

		GameObject again = PoolingSystem.instance.SpawnEnemy("skeleton", new Vector3(5, 0, 0));
		// The pool hands back the same instance rather than a new one, with its health reset to
		// 300. Its y is set to -0.324, the height used for the strike above, whatever y was asked
		// for.
		Assert.Same(e, again);
		Assert.True(again.activeSelf);
		Assert.Equal(300, m.health);
		Assert.Equal(new Vector3(5, -0.324f, 0), again.transform.position);

		PoolingSystem.instance.RemoveObject(again, 1, 30);   // a return to the pool in a second, called off
		// StopRemove with the same arguments cancels the pending removal, so two seconds later the
		// enemy is still active.
		PoolingSystem.instance.StopRemove(again, 1, 30);
		TestGame.Do("wait 2");
		Assert.True(again.activeSelf);
		TestGame.NoErrors();
	}

	[Theory]
	[InlineData("archer", "Arrow")]
	[InlineData("bat", "BulletBat")]
	[InlineData("warlock", "BulletWarlock")]
	public void ShooterKeepsItsDistanceAndItsProjectilesHurtTheHero(string name, string projectile)
	{
		GameObject e = Play(name);
		// Starts the shooter 8 units to the right of the hero, at its own height.
		e.transform.position = new Vector3(MainController.Instance.transform.position.x + 8, e.transform.position.y, 0);
		int hp = HeroHp;
		TestGame.Do("wait 15");
		// After 15 seconds it has settled between 2.5 and 6.5 units from the hero, not in contact.
		Assert.InRange(Vector3.Distance(e.transform.position, MainController.Instance.transform.position), 2.5f, 6.5f);
		// The hero has lost at least one full hit of the shooter's damage.
		Assert.True(HeroHp <= hp - e.GetComponent<EnemyManager>().damage);
		// A projectile counts as fired whether it now sits back in its pool holder or is still
		// live in the scene.
		Assert.True(GameObject.Find("PoolingSystem").transform.Find(projectile).childCount > 0 || Game.Find(projectile) != null);
		TestGame.NoErrors();
	}

	// The dragon's fire shows from 1 s into its attack (2 s long) and burns the hero 3 to 5 units away; the colum strikes
	// from where the hero's sword (2.25 units) reaches it.
	[Theory]
	[InlineData("nagul", 5.1f)]
	[InlineData("colum", 2.2f)]
	public void FoeAttacksFromItsDistanceAndHurtsTheHero(string name, float reach)
	{
		GameObject e = Play(name);
		SkeletonAnimation ske = e.GetComponent<EnemyManager>().ske;
		// Starts 6 units away, further than either foe's reach.
		e.transform.position = new Vector3(MainController.Instance.transform.position.x + 6, e.transform.position.y, 0);
		int hp = HeroHp;
		TestGame.Do("wait 12");
		Assert.True(HeroHp < hp);
		// Runs frames until the current attack ends and then until the next one begins. This
		// measures the distance at the moment a fresh attack starts, not while the foe is still
		// moving.
		do EngineLoop.Step(); while (ske.AnimationName == "attack");
		do EngineLoop.Step(); while (ske.AnimationName != "attack");
		Assert.InRange(Math.Abs(e.transform.position.x - MainController.Instance.transform.position.x), 0.5f, reach);
		TestGame.NoErrors();
	}

	[Theory]
	[InlineData("cuanhay")]
	[InlineData("enemyjump")]
	public void JumperLeapsOntoTheHero(string name)
	{
		GameObject e = Play(name);
		int hp = HeroHp;
		float top = e.transform.position.y;
		// Steps 600 frames and keeps the highest y reached. A leap shows as a top above 0.3, and a
		// landing on the hero as lost hp.
		for (int i = 0; i < 600; i++)
		{
			EngineLoop.Step();
			top = Math.Max(top, e.transform.position.y);
		}
		Assert.True(top > 0.3f);
		Assert.True(HeroHp < hp);
		TestGame.NoErrors();
	}

	[Theory]
	[InlineData("stone")]
	[InlineData("nuocdoc")]
	public void HazardHurtsTheHeroItTouchesAndEnds(string name)
	{
		// The callback runs before the mission starts, so the hazard's AudioSource is created with
		// the sound setting already off.
		GameObject e = TestGame.Play(new[] { name }, before: () => SoundManager.Instance.soundOff = true);
		Assert.True(e.GetComponent<AudioSource>().mute);   // the sound setting is off
		Vector3 hero = MainController.Instance.transform.position;
		// The stone is put 6 units to the right to roll in. The poison is put at y 8 straight
		// above the hero to fall on it.
		e.transform.position = name == "stone" ? new Vector3(hero.x + 6, e.transform.position.y, 0) : new Vector3(hero.x, 8, 0);
		int hp = HeroHp;
		TestGame.Do("wait 5");
		// Equal rather than less-than: the hazard hurts exactly once and then takes itself out of
		// play.
		Assert.Equal(hp - e.GetComponent<EnemyManager>().damage, HeroHp);
		Assert.DoesNotContain(e, GameManager.instance.listEnemy);
		Assert.False(e.activeSelf);
		TestGame.NoErrors();
	}

	[Fact]
	public void BossShowsItsIntroAndBarFightsAndItsDeathDropsTheItemsAndEndsTheMission()
	{
		GameObject boss = Play("boss110");
		// The boss intro freezes play through GameManager.isStopAll until the intro ends.
		Assert.True(GameManager.isStopAll);
		TestGame.Do("wait 4");
		Transform info = GameObject.Find("Canvas").transform.Find("InfoBoss");
		// After the intro the boss bar has slid to -75 on y and is full.
		Assert.Equal(-75, info.GetComponent<RectTransform>().anchoredPosition.y);
		Assert.Equal(1, info.Find("Hp").GetComponent<Image>().fillAmount);
		int hp = HeroHp;
		TestGame.Do("wait 20");
		Assert.False(GameManager.isStopAll);
		Assert.True(HeroHp < hp);

		Boss1Manager b = boss.GetComponent<Boss1Manager>();
		// Half of healthMax leaves the fill amount at 0.5, checked to three decimals.
		b.SendMessage("Hit", b.healthMax / 2);
		Assert.Equal(0.5f, info.Find("Hp").GetComponent<Image>().fillAmount, 3);
		// The drops are known before the kill, and every one of them is found in listItemTake
		// after the boss dies.
		int items = GameManager.instance.listItemDrop.Count;
		Assert.True(items > 0);
		// The first draw is made under 50 before the killing hit.
		Seed(r => r.Next(0, 100) < 50);
		b.SendMessage("Hit", b.healthMax);
		Assert.Equal(items, GameManager.instance.listItemTake.Count);
		Assert.Empty(GameManager.instance.listEnemy);
		TestGame.Do("wait 10");
		Assert.False(boss.activeSelf);
		// Once the boss is gone, the mission's stage-clear result is shown.
		Assert.True(GameObject.Find("Canvas").transform.Find("Result/StageClear").gameObject.activeSelf);
		TestGame.NoErrors();
	}

	[Fact]
	public void EnemyStatsAreTheTablesTimesTheDifficultyAndOneHitInTwelveIsCritical()
	{
		Play("skeleton");
		// Set after Play but before the spawn, so only this new spawn takes the ×4 values. 300
		// health becomes 1200, and the 30-damage strike becomes 120.
		GameManager.difficultValue = 4;
		EnemyManager m = PoolingSystem.instance.SpawnEnemy("skeleton", Vector3.zero).GetComponent<EnemyManager>();
		Assert.Equal(new[] { 1200f, 120, 20, 40 }, new[] { m.health, m.damage, m.def, m.gold });
		// Speeds and keep-away distance are checked as they come from the tables at difficulty 4.
		Assert.Equal(new[] { 1f, 2.5f, 1.5f }, new[] { m.minSpeed, m.maxSpeed, m.distance });

		// A draw under 8 out of 100 is a critical hit, 8 in 100 or about one hit in twelve.
		Seed(r => r.Next(0, 100) < 8);
		// A critical on 100 takes 180 (1200 → 1020), as the "- 180" popup shows. A normal 100 then
		// takes exactly 100 (1020 → 920), with def 20 making no change to either.
		m.CaculatorDamage(100);
		Assert.Equal(1020, m.health);
		Assert.Equal("- 180", Popup("critDam"));
		Seed(r => r.Next(0, 100) >= 8);
		m.CaculatorDamage(100);
		Assert.Equal(920, m.health);
		Assert.Equal("- 100", Popup("hpEnemy"));
		// The health bar's first child scales on x to health over max, 920/1200 ≈ 0.767.
		Assert.Equal(920f / 1200, m.hpDisplay.transform.GetChild(0).localScale.x, 3);
	}

	// Boss2's attacks by its hp: above 3/4 a single sting shot, below 2/5 the rain of stings.
	[Theory]
	[InlineData(1f, "BulletBoss2", "BulletBoss2Rain")]
	[InlineData(0.3f, "BulletBoss2Rain", "BulletBoss2")]
	public void BossAttacksByItsHp(float share, string fired, string never)
	{
		Boss2 b = Play("boss2").GetComponent<Boss2>();
		TestGame.Do("wait 8");
		// Set after the 8-second intro wait; 1 is above 3/4 and 0.3 below 2/5.
		b.health = b.healthMax * share;
		// A fixed seed makes the 30 seconds of attack choices the same on every run.
		UnityEngine.Random.InitState(3);
		TestGame.Do("wait 30");
		Transform pool = GameObject.Find("PoolingSystem").transform;
		Assert.True(pool.Find(fired).childCount > 0 || Game.Find(fired) != null);
		// The attack that must not happen is checked in both places, the pool holder and the live
		// scene.
		Assert.True(pool.Find(never).childCount == 0 && Game.Find(never) == null);
		TestGame.NoErrors();
	}

	// A staggering hit cuts the attack: the dragon breathes no fire while hurt; the bee attacks again afterwards.
	[Fact]
	public void StaggeringHitDuringAnAttackEndsThatAttack()
	{
		GameObject dragon = Play("nagul");
		SkeletonAnimation ske = dragon.GetComponent<EnemyManager>().ske;
		GameObject fire = dragon.GetComponent<DragonManager>().fire;
		// The hit lands 0.5 s into the attack, before the fire shows at 1 s.
		do EngineLoop.Step(); while (ske.AnimationName != "attack");
		TestGame.Do("wait 0.5");
		Seed(r => r.Next(0, 100) >= 8 && r.Next(0, 100) < 20);   // no crit, a stagger
		dragon.SendMessage("Hit", 1f);
		Assert.Equal("hit", ske.AnimationName);
		// For 55 frames after the stagger the fire object never turns on.
		for (int i = 0; i < 55; i++)
		{
			EngineLoop.Step();
			Assert.False(fire.activeSelf);
		}

		// A second Play starts a new mission with the bee alone.
		GameObject bee = Play("beeson");
		ske = bee.GetComponent<EnemyManager>().ske;
		do EngineLoop.Step(); while (ske.AnimationName != "attack");
		Seed(r => r.Next(0, 100) >= 8);
		bee.SendMessage("Hit", 1f);
		Assert.Equal("hit", ske.AnimationName);
		// After the hurt animation the bee picks its attack up again within 600 frames.
		for (int i = 0; i < 600 && ske.AnimationName != "attack"; i++) EngineLoop.Step();
		Assert.Equal("attack", ske.AnimationName);
		TestGame.NoErrors();
	}

	// A hit while the hurt animation plays neither hurts nor stuns again.
	[Fact]
	public void HitDuringTheHurtAnimationDoesNotStunAgain()
	{
		GameObject e = Play("alienjump");
		EnemyManager m = e.GetComponent<EnemyManager>();
		TestGame.Do("wait 1");
		// This first hit is seeded as a non-critical stun.
		Seed(r => r.Next(0, 100) >= 8 && r.Next(0, 100) < 20);   // no crit, a stun
		e.SendMessage("Hit", 1f);
		Assert.Equal("hit", m.ske.AnimationName);
		TestGame.Do("wait 0.5");
		float health = m.health;
		// A draw under 20 would stagger again, and under 8 it would also be critical. Health stays
		// unchanged anyway, because the hurt animation is still playing.
		Seed(r => r.Next(0, 100) < 20);
		e.SendMessage("Hit", 1f);
		Assert.Equal(health, m.health);
		TestGame.Do("wait 0.6");
		// 0.6 s later the single stun has run out, since it was never renewed.
		Assert.NotEqual("hit", m.ske.AnimationName);
		TestGame.NoErrors();
	}

	[Fact]
	public void AlienRunsOnInALoopAfterItsJump()
	{
		GameObject e = Play("alienjump");
		AlienJump a = e.GetComponent<AlienJump>();
		// Waits for the jump to start and then to end, so the state checked is the one set on
		// landing.
		do EngineLoop.Step(); while (!a.isJumping);
		do EngineLoop.Step(); while (a.isJumping);
		Assert.Equal("run", a.enemyManager.ske.AnimationName);
		// The run animation on track 0 is set to loop, not to play once.
		Assert.True(a.enemyManager.ske.state.GetCurrent(0).Loop);
	}

	[Fact]
	public void KilledCentipedeFallsToTheGroundOverFrames()
	{
		GameObject e = Play("cong");
		float y = e.transform.position.y;
		// Right after the killing hit the centipede is still within 0.1 below where it was. It
		// drops over later frames rather than in one jump, from its start above y 0.5.
		e.SendMessage("Hit", 1000000f);
		Assert.InRange(e.transform.position.y, y - 0.1f, y);
		Assert.True(y > 0.5f);
		TestGame.Do("wait 3");
		Assert.False(e.activeSelf);
	}

	// Boss4 killed in the middle of its volley fires no more stings.
	[Fact]
	public void BossKilledDuringItsAttackShootsNoMore()
	{
		Boss4 b = Play("boss4").GetComponent<Boss4>();
		TestGame.Do("wait 10");
		// Waits until the boss has landed so the volley starts from the ground.
		do EngineLoop.Step(); while (b.isJumping);
		// Attack3 is run as a coroutine, so the boss can be killed while the volley is in
		// progress.
		b.StartCoroutine(b.Attack3());
		TestGame.Do("wait 0.5");
		b.SendMessage("Hit", b.healthMax);
		// Counts the active BulletBoss4 objects at the scene root each time it is called.
		Func<int> stings = () => EngineLoop.Roots().FindAll(o => o.name == "BulletBoss4" && o.activeSelf).Count;
		int count = stings();
		for (int i = 0; i < 120; i++)
		{
			EngineLoop.Step();
			// Over 120 frames the number of stings never rises above the count at death.
			Assert.True(stings() <= count);
		}
		TestGame.NoErrors();
	}
}
