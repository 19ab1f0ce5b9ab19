// Prefabs: the enemies and bosses (Syvaza/Gameplay/Enemy/<name>, the names of the maps' waves: each with EnemyManager,
// its scripts, skeleton (child 0), collider, hp bar and the hitboxes of its attacks), the projectiles they fire
// (Syvaza/Gameplay/<name>); the bomb of the kamikaze (Effect/Dead1 with Boom) is in Prefabs.Gameplay.cs.
using System;
using Spine.Unity;
using UnityEngine;

public static partial class Prefabs
{
	const float Ground = -0.324f;   // the feet of the walkers (GameManager's spawn height, EnemyManager.viTri)

	static void Enemies()
	{
		// melee walkers: stop at their distance and strike with a hitbox
		Foe("skeleton", Ground, (r, e) => { Script<Skeleton>(r, e).distanMax = 1.5f; Strike<SwordEnemy>(e, 2.5f, -1, "attack"); });
		Foe("skeleton2", Ground, (r, e) => { Script<Skeleton2>(r, e).distanMax = 1.5f; Strike<SwordSkeleton2>(e, 2.5f, -1, "attack"); });
		Foe("assassin", Ground, (r, e) => { Script<Assassin>(r, e).distanMax = 1.5f; Strike<SwordEnemy>(e, 2.5f, -1, "attack"); });
		Foe("melee", Ground, (r, e) => { Script<MelleAttack>(r, e); Strike<SwordEnemyBig>(e, 2.5f, -1, "attack"); });
		Foe("goblin", Ground, (r, e) => { r.AddComponent<Goblin>(); Script<MelleAttack>(r, e); Strike<SwordEnemy>(e, 2.5f, -1, "attack"); });
		Foe("darkride", Ground, (r, e) => { r.AddComponent<DarkRide>(); Script<MelleAttack>(r, e); Strike<SwordEnemyForce>(e, 2.5f, -1, "attack"); });
		Foe("spider", Ground, (r, e) => { Script<Spider>(r, e).attack2 = "attack2"; Strike<SwordEnemy>(e, 2.5f, -1, "attack", "attack2"); });
		Foe("nhim", Ground, (r, e) => { Script<nhim>(r, e).distanMax = 1.5f; Strike<SwordEnemy>(e, 2.5f, -1, "attack"); });
		Foe("enemy51", Ground, (r, e) => { Script<Enemy51>(r, e).distanMax = 1.5f; Strike<SwordEnemy>(e, 2.5f, -1, "attack"); });
		Foe("quaidamchoc", Ground, (r, e) => { Script<QuaiDamChoc>(r, e); Strike<SwordEnemyForce>(e, 2.5f, -1, "attack"); });
		Foe("xuong5", Ground, (r, e) =>
		{
			Xuong5 x = Script<Xuong5>(r, e);
			x.distanMax = 1.5f; x.attack2 = "attack2"; x.rising = "rising";
			Strike<SwordEnemyBig>(e, 2.5f, -1, "attack", "attack2");
		});
		Foe("golem", Ground, (r, e) => { Script<Golem>(r, e).attack2 = "attack2"; Strike<SwordEnemyBig>(e, 3f, -1, "attack"); });
		Foe("colum", Ground, (r, e) =>
		{
			Colum c = Script<Colum>(r, e);
			c.distanceMax = 1.8f; c.distanceMin = 1.5f; c.posShoot = Muzzle(e);   // it stops in the hero's reach (its data distance)
			Strike<SwordEnemyForce>(e, 3f, -1, "attack");
		});
		Foe("fish", Ground, (r, e) =>
		{
			r.GetComponent<BoxCollider2D>().size = new Vector2(3, 2);   // its body bites: a touch hurts the hero
			Build.Fields(Script<FishTakeDamage>(r, e), "fishManager", Script<Fish>(r, e));
		});
		// the dragon stops 3 to 5 units right of the hero and breathes its fire at it (a hitbox reaching 5 units to its left),
		// shown from 1 s into its attack to the end of that animation, which lasts 2 s
		Foe("nagul", Ground, (r, e) =>
		{
			DragonManager d = Script<DragonManager>(r, e);
			d.distanceMax = 3;
			e.ske.state.Durations = new System.Collections.Generic.Dictionary<string, float> { { "attack", 2 } };
			d.fire = Build.Make("Fire", e.ske.transform, false);
			d.fire.tag = "Enemy";
			Box(d.fire, 5, 2, true).offset = new Vector2(-2.5f, 0);
			d.fire.AddComponent<SwordEnemy>().enemyManager = e;
		});
		Foe("chaylungtung", Ground, (r, e) => Script<ChayLungTung>(r, e));
		Foe("danhbom", Ground, (r, e) => Script<DanhBomCamTu>(r, e));

		// ranged shooters: keep their distance and fire projectiles
		Foe("archer", Ground, (r, e) =>
		{
			RangeAttack a = Script<RangeAttack>(r, e);
			a.distanceMax = 5; a.distanceMin = 4; a.forceShoot = 600; a.isShoot = true; a.posShoot = Muzzle(e);
			Build.Field(a, "name", "Arrow");
		});
		Foe("gostbowman", Ground, (r, e) => { GostBowMan g = Script<GostBowMan>(r, e); g.posShoot = Muzzle(e); g.sauTanCong = "afterattack"; });
		Foe("warlock", Ground, (r, e) => Script<Warlock>(r, e).posShoot = Muzzle(e));
		Foe("phuthuyden", 0.3f, (r, e) => { PhuThuyDen p = Script<PhuThuyDen>(r, e); p.posShoot = Muzzle(e); p.sauTanCong = "afterattack"; });
		Foe("ranhomang", Ground, (r, e) => { RanHoMang s = Script<RanHoMang>(r, e); s.posShoot = Muzzle(e); s.sauTanCong = "afterattack"; });
		Foe("pigrider", Ground, (r, e) =>
		{
			PigRiderShoot p = Script<PigRiderShoot>(r, e);
			p.posShoot = Muzzle(e); p.forceShoot = 500;
			Script<RangeTakeDamage>(r, e);
		});
		Foe("tree", Ground, (r, e) => { TreeManager t = Script<TreeManager>(r, e); t.distanceMax = 5; t.distanceMin = 4; t.atk2 = "attack2"; });

		// jumpers: leap onto the hero
		Foe("cuanhay", Ground, (r, e) =>
		{
			CuaNhay c = Script<CuaNhay>(r, e);
			c.distanceMax = 3; c.distanceMin = 2; c.tancong1 = "attack"; c.tancong2 = "jump"; c.tancong3 = "land";
			Strike<SwordEnemyForce>(e, 2.5f, 0, "jump", "land");
		});
		Foe("alienjump", Ground, (r, e) =>
		{
			AlienJump a = Script<AlienJump>(r, e);
			a.distanceMax = 3; a.distanceMin = 2; a.tancong1 = "attack"; a.tancong2 = "jump"; a.tancong3 = "land";
			Script<MelleTakeDamage>(r, e);
			Strike<SwordEnemyBig>(e, 2.5f, 0, "jump");
		});
		Foe("enemyjump", Ground, (r, e) =>
		{
			enemyJump j = Script<enemyJump>(r, e);
			j.distanceMax = 3; j.distanceMin = 1.5f; j.jumpAttack = "jump";
			Script<HitEnemy>(r, e);
			Strike<SwordEnemyBig>(e, 2.5f, -1, "jump", "attack");
		});

		// flyers
		Foe("bat", 1.5f, (r, e) => { BatAttack b = Script<BatAttack>(r, e); b.posShoot = Muzzle(e); b.sauTanCong = "afterattack"; });
		Foe("owl", 1.5f, (r, e) => { Script<Owl>(r, e).jumPower = 10; Strike<SwordEnemy>(e, 2.5f, -1, "attack"); });
		Foe("cong", 2f, (r, e) =>
		{
			e.speed = 3;
			Build.Fields(Script<cong>(r, e), "listSpeed", new float[] { 2, 3, 4 });
			Strike<SwordEnemy>(e, 2f, -3, "attack");   // it stings from 3 units away
		});
		Foe("beeson", 1f, (r, e) => { e.speed = 2; Script<BeeSon>(r, e); Strike<SwordEnemy>(e, 2f, -1, "attack"); });

		// hazards: the rolling stone and the falling poison drop hurt the hero they touch
		Foe("stone", Ground, (r, e) => Build.Fields(Script<Stone>(r, e), "audioS", r.AddComponent<AudioSource>()));
		Foe("nuocdoc", 5, (r, e) =>
		{
			r.GetComponent<BoxCollider2D>().isTrigger = false;
			r.GetComponent<BoxCollider2D>().size = new Vector2(1, 1);
			Build.Fields(Script<NuocDoc>(r, e), "audioS", r.AddComponent<AudioSource>());
			r.AddComponent<Rigidbody2D>();
			r.AddComponent<Flight>();
		});

		// bosses (SpawnBoss: BossPosition), each with its intro and the boss hp bar
		foreach (string name in new[] { "boss", "boss3" })
			Boss(name, (r, e) =>
			{
				BossMovement b = r.AddComponent<BossMovement>();
				b.ske = e.ske; b.isMove = true; b.speed = 2; b.distanceMax = 6; b.distanceMin = 3; b.minAttack = 2.5f;
				b.attack1 = "attack1"; b.attack2 = "attack2"; b.attack3 = "attack3"; b.run = "run"; b.idle = "idle";
				b.BiTanCong = "hit"; b.dead = "dead"; b.jumpAttack = "jumpattack"; b.posShoot = Muzzle(e);
				Strike<SwordBoss>(e, 3, -1.5f, "attack1", "attack2").dmg = 60;
				Strike<SwordBossBig>(e, 3, 0, "jumpattack").dmg = 80;
			});
		foreach (string name in new[] { "boss110", "boss1TEST" })
			Boss(name, (r, e) =>
			{
				Boss1Manager b = r.AddComponent<Boss1Manager>();
				b.ske = e.ske; b.isMove = true; b.speed = 2; b.distanceMax = 6; b.distanceMin = 3; b.minAttack = 2.5f;
				b.attack1 = "attack1"; b.attack2 = "attack2"; b.attack3 = "attack3"; b.run = "run"; b.idle = "idle";
				b.BiTanCong = "hit"; b.dead = "dead"; b.jumpAttack = "jumpattack"; b.posShoot = Muzzle(e); b.forceShoot = 100;
				Strike<SwordBoss1>(e, 3, -1.5f, "attack1", "attack2").bossManager = b;
				Strike<Sword2Boss1>(e, 3, 0, "jumpattack").bossManager = b;
			});
		Boss("boss2", (r, e) =>
		{
			Boss2 b = r.AddComponent<Boss2>();
			b.ske = e.ske; b.speed = 2; b.distanceMax = 6; b.jumPower = 3;
			b.attack1 = "attack1"; b.attack2 = "attack2"; b.attack31 = "attack31"; b.attack32 = "attack32";
			b.run = "run"; b.dead = "dead"; b.bitancong = "hit";
			Build.Field(b, "posShoot", Muzzle(e));
			Strike<SwordBoss2>(e, 2, 0).bossManager = b;   // the stinging body, on the second track's dives
		});
		Boss("boss4", (r, e) =>
		{
			Boss4 b = r.AddComponent<Boss4>();
			b.ske = e.ske; b.speed = 1.5f; b.distanceMax = 5; b.jumPower = 3;
			b.attack1 = "attack1"; b.attack2 = "attack2"; b.attack3 = "attack3"; b.attack4 = "attack4"; b.run = "run"; b.dead = "dead";
			b.posShoot = Muzzle(e).gameObject;
			Strike<SwordBossFollow>(e, 2.5f, -1, "attack4");   // its grab: the hero follows it, losing hp
		});
		Boss("Mother", (r, e) =>
		{
			Mother m = r.AddComponent<Mother>();
			m.ske = e.ske; m.distanceMin = 30;
			m.rising = "rising"; m.duoidat = "underground"; m.idling = "idling"; m.chet = "dead"; m.sinhquai = "spawn";
			Build.Fields(m, "posHp", Muzzle(e).gameObject, "forceXmin", 50f, "forceXmax", 300f, "forceYmin", 100f, "forceYmax", 300f);
		});
		Boss("boss510", (r, e) =>
		{
			boss5 b = r.AddComponent<boss5>();
			b.ske = e.ske; b.isMove = true;
			b.attack1 = "attack1"; b.attack2 = "attack2"; b.run = "run"; b.idle = "idle"; b.BiTanCong = "hit"; b.dead = "dead"; b.jumpAttack = "jumpattack";
			Strike<SwordBoss5>(e, 2, 0).bossManager = b;   // it tramples the hero as it charges across the screen
		});

		// the projectiles (PoolingSystem.SpawnArrow), thrown by their Rigidbody2D
		Shot<Arrow>("Arrow", 0.3f);
		Shot<Arrow>("BulletWarlock", 0);   // the warlock's slow shot (AddForce(dir * 100)) flies straight to the hero
		foreach (string name in new[] { "BulletBat", "BulletPhuThuy" }) Shot<BulletBat>(name, 0);
		Shot<BulletBat>("BulletBoss4", 1);
		foreach (string name in new[] { "BulletBoss2", "BulletBoss2Rain" }) Shot<BulletBoss2>(name, 0);
		Shot<NocDocRan>("NocDocRan", 0);
		Shot<Axe>("Axe", 0.5f);
		// the tree's root spike bursts from the ground under the hero: skeleton (child 0) with its hitbox (child 0)
		Resources.RegisterPrefab("Syvaza/Gameplay/BulletTree", root =>
		{
			GameObject spike = Build.Make("Hit", Build.Make("Skeleton", root.transform).AddComponent<SkeletonAnimation>().transform);
			Box(spike, 1.5f, 2, true);
			spike.AddComponent<BulletTree>();
		});
	}

	// An enemy: tagged Enemy, its skeleton (child 0), trigger box, hp bar (child Hp with its bar) and EnemyManager.
	static void Foe(string name, float y, Action<GameObject, EnemyManager> fill)
	{
		Resources.RegisterPrefab("Syvaza/Gameplay/Enemy/" + name, root => fill(root, Body(root, y)));
	}

	static void Boss(string name, Action<GameObject, EnemyManager> fill)
	{
		Foe(name, Ground, (root, e) =>
		{
			root.GetComponent<BoxCollider2D>().size = new Vector2(2, 3);
			root.AddComponent<BossPosition>().vitri = Ground;
			fill(root, e);
		});
	}

	static EnemyManager Body(GameObject root, float y)
	{
		root.tag = "Enemy";
		root.transform.position = new Vector3(0, y, 0);
		Box(root, 1, 2, true);
		SkeletonAnimation ske = Build.Make("Skeleton", root.transform).AddComponent<SkeletonAnimation>();
		GameObject hp = Build.Make("Hp", root.transform, false);
		hp.transform.localPosition = new Vector3(0, 1.3f, 0);
		Build.Make("Bar", hp.transform);
		EnemyManager e = root.AddComponent<EnemyManager>();
		e.ske = ske; e.hpDisplay = hp; e.isMove = true; e.viTri = y;
		e.attack = "attack"; e.run = "run"; e.BiTanCong = "hit"; e.dead = "dead"; e.spawnAni = "spawn";
		return e;
	}

	static BoxCollider2D Box(GameObject go, float width, float height, bool trigger)
	{
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		box.isTrigger = trigger;
		return box;
	}

	// The enemy's script, given its EnemyManager (the inspector field "enemyManager", private in some).
	static T Script<T>(GameObject root, EnemyManager e) where T : MonoBehaviour
	{
		T script = root.AddComponent<T>();
		Build.Field(script, "enemyManager", e);
		return script;
	}

	// Where its projectiles leave from: in front of its chest.
	static Transform Muzzle(EnemyManager e)
	{
		Transform t = Build.Make("PosShoot", e.transform).transform;
		t.localPosition = new Vector3(-0.6f, 0.5f, 0);
		return t;
	}

	// The hitbox of its attacks on its skeleton: shown in the strike frames of those animations (none: always, its body),
	// reach units in front of it (negative: the art faces left), given its EnemyManager when it has that field.
	static T Strike<T>(EnemyManager e, float width, float reach, params string[] attacks) where T : MonoBehaviour
	{
		GameObject sword = Build.Make("Sword", e.ske.transform);
		sword.tag = "Enemy";
		BoxCollider2D box = Box(sword, width, 2, true);
		T hit = sword.AddComponent<T>();
		if (typeof(T).GetField("enemyManager") != null) Build.Field(hit, "enemyManager", e);
		if (attacks.Length == 0)
		{
			box.offset = new Vector2(reach, 0);
			return hit;
		}
		box.enabled = false;
		SpineHitbox follower = sword.AddComponent<SpineHitbox>();
		follower.skeleton = e.ske;
		follower.attacks = attacks;
		follower.reach = reach;
		return hit;
	}

	// A projectile: its script, trigger box, Rigidbody2D (with its gravity) and the flight of that body.
	static void Shot<T>(string name, float gravity) where T : MonoBehaviour
	{
		Resources.RegisterPrefab("Syvaza/Gameplay/" + name, root =>
		{
			Box(root, 0.5f, 0.5f, true);
			root.AddComponent<Rigidbody2D>().gravityScale = gravity;
			root.AddComponent<T>();
			root.AddComponent<Flight>();
		});
	}
}

// Stand-in for the 2D physics engine's motion of a thrown body (the stand-in engine has no forces, no gravity, no motion):
// unless kinematic, the body falls with its gravityScale and moves with its velocity; a force added to it (the stand-in's
// AddForce adds it to the velocity) pushes for one physics step, as Unity's ForceMode2D.Force does: force x 0.02 s / mass.
public class Flight : MonoBehaviour
{
	Rigidbody2D body;
	Vector2 velocity;

	void OnEnable()
	{
		body = GetComponent<Rigidbody2D>();
		body.velocity = velocity = Vector2.zero;
	}

	// before the first Update of a new body (its scripts may read or clamp the velocity there)
	void Start()
	{
		Push();
	}

	void LateUpdate()
	{
		Push();
		if (body.isKinematic) return;
		velocity.y -= 9.81f * body.gravityScale * Time.deltaTime;
		transform.position += new Vector3(velocity.x, velocity.y, 0) * Time.deltaTime;
		body.velocity = velocity;
	}

	void Push()
	{
		if (body.isKinematic) velocity = Vector2.zero;
		else velocity += (body.velocity - velocity) * Time.fixedDeltaTime / body.mass;
		body.velocity = velocity;
	}
}
