// Prefabs: the four heroes (Syvaza/Gameplay/Player/<id>: MainController, its body, skeleton, foot and Sword hitbox) and
// the support heroes (Syvaza/Gameplay/HeroSup/<id>: SupportHero, its skeleton and Sword hitbox).
using System;
using Spine;
using Spine.Unity;
using UnityEngine;

public static partial class Prefabs
{
	static readonly string[] heroNames = { "Jord", "Ruin", "Blaze", "Kuang" };
	static readonly float[] heroSpeeds = { 3.0f, 3.2f, 3.1f, 3.3f };

	static void Heroes()
	{
		for (int i = 0; i < Build.HeroIds.Length; i++)
		{
			int h = i;
			Resources.RegisterPrefab("Syvaza/Gameplay/Player/" + Build.HeroIds[h], root => Hero(root, h));
			Resources.RegisterPrefab("Syvaza/Gameplay/HeroSup/" + Build.HeroIds[h], SupportHero);
		}
	}

	// The hero: its body (Rigidbody2D moved by GroundBody; a jump of 600 pushes it up at 12 units/s and it weighs three
	// times the ground's gravity: jumps of about 2.4 units), skeleton (its hurt animations hit and hit2 last 0.5 s), foot
	// on the ground, MainController with its animations, and its weapon's hitbox.
	static void Hero(GameObject root, int h)
	{
		root.tag = "Player";
		root.AddComponent<BoxCollider2D>().size = new Vector2(1, 2);
		Rigidbody2D rig = root.AddComponent<Rigidbody2D>();
		rig.gravityScale = 3;
		SkeletonAnimation skeleton = Build.Make("Skeleton", root.transform).AddComponent<SkeletonAnimation>();
		skeleton.AnimationName = "idle";
		skeleton.state.Durations = new System.Collections.Generic.Dictionary<string, float> { { "hit", 0.5f }, { "hit2", 0.5f } };

		MainController c = root.AddComponent<MainController>();
		GameObject foot = Lands(root, -1);
		c.skeleton = skeleton;
		c.rig = rig;
		c.foot = foot;
		c.namePlayer = heroNames[h];
		c.jumPower = 600;
		Build.Field(c, "moveSpeed", heroSpeeds[h]);
		c.minX = -14;
		c.maxX = 13;
		c.timeAtk3 = 0.3f;
		c.timeAtk4 = 0.3f;
		c.idle = "idle"; c.run = "run"; c.die = "die"; c.jump = "jump"; c.jump2 = "jump2";
		c.BiTanCong = "hit"; c.BiTanCong2 = "hit2";
		c.attack1 = "attack1"; c.attack2 = "attack2"; c.attack3 = "attack3"; c.attack4 = "attack4";
		c.skill1 = "skill1"; c.skill2 = "skill2"; c.skill3 = "skill3";
		c.hold1 = "hold1"; c.hold2 = "hold2"; c.hold3 = "hold3";
		c.jumpAttack1 = "jumpattack1"; c.jumpAttack2 = "jumpattack2"; c.jumpAttack3 = "jumpattack3";

		Hitbox(skeleton, "attack1", "attack2", "attack3", "attack4", "skill1", "skill2", "skill3", "jumpattack1", "jumpattack2", "jumpattack3");
	}

	static void SupportHero(GameObject root)
	{
		SkeletonAnimation ske = Build.Make("Skeleton", root.transform).AddComponent<SkeletonAnimation>();
		ske.AnimationName = "idle";
		SupportHero s = root.AddComponent<SupportHero>();
		s.ske = ske;
		s.run = "run"; s.idle = "idle";
		s.atk1 = "attack1"; s.atk2 = "attack2"; s.atk3 = "attack3"; s.atk4 = "attack4";
		s.skill1 = "skill1"; s.skill2 = "skill2"; s.skill3 = "skill3";
		Hitbox(ske, "attack1", "attack2", "attack3", "attack4", "skill1", "skill2", "skill3");
	}

	// A body that falls and lands on the ground (GroundBody; after its Rigidbody2D), its foot y units under it.
	static GameObject Lands(GameObject root, float y)
	{
		GameObject foot = Build.Make("Foot", root.transform);
		foot.transform.localPosition = new Vector3(0, y, 0);
		root.AddComponent<GroundBody>().foot = foot.transform;
		return foot;
	}

	// The weapon's hitbox: Sword with its trigger box, on while the skeleton strikes.
	static void Hitbox(SkeletonAnimation skeleton, params string[] attacks)
	{
		GameObject sword = Build.Make("Sword", skeleton.transform);
		BoxCollider2D box = sword.AddComponent<BoxCollider2D>();
		box.isTrigger = true;
		box.size = new Vector2(1.5f, 2);
		box.enabled = false;
		sword.AddComponent<Sword>().dmg = 1;
		SpineHitbox follower = sword.AddComponent<SpineHitbox>();
		follower.skeleton = skeleton;
		follower.attacks = attacks;
	}
}

// Stand-in for spine-unity's BoundingBoxFollower on a weapon slot (the skeleton data isn't here): the slot's bounding
// box shows in the strike frames of the attack animations (0.2 s to 0.6 s of each), on the side the skeleton faces
// (reach: the box's distance in front, negative for art drawn facing left).
public class SpineHitbox : MonoBehaviour
{
	public SkeletonAnimation skeleton;
	public string[] attacks;
	public float reach = 1;

	void Update()
	{
		BoxCollider2D box = GetComponent<BoxCollider2D>();
		TrackEntry e = skeleton.state.GetCurrent(0);
		box.enabled = e != null && Array.IndexOf(attacks, e.Animation.Name) >= 0 && e.AnimationTime >= 0.2f && e.AnimationTime < 0.6f;
		float facing = skeleton.skeleton.FlipX ? -reach : reach;
		for (Transform t = transform; t != null; t = t.parent) if (t.localScale.x < 0) facing = -facing;
		box.offset = new Vector2(facing, 0);
	}
}

// Stand-in for the 2D physics engine's motion of a body on the ground (a hero, a coin, an item, the bat's gift; the
// stand-in engine has no forces, no gravity, no collisions). As Flight does for thrown bodies: a force added to its
// Rigidbody2D (the stand-in's AddForce adds it to the velocity; a velocity set in the same step counts with it) pushes
// for one physics step, force x 0.02 s / mass (ForceMode2D.Force). Unless kinematic, the body falls with its
// gravityScale, lands on the ground collider under its foot, and the ground's friction (0.4) stops its sliding there.
// The level's edge walls stop a hero at its minX and maxX.
public class GroundBody : MonoBehaviour
{
	public Transform foot;
	Rigidbody2D body;
	CharacterController hero;
	Vector2 velocity;

	void Awake()
	{
		body = GetComponent<Rigidbody2D>();
		hero = GetComponent<CharacterController>();
	}

	void FixedUpdate()
	{
		float dt = Time.fixedDeltaTime, g = 9.81f * body.gravityScale;
		velocity = body.isKinematic ? Vector2.zero : velocity + (body.velocity - velocity) * dt / body.mass - new Vector2(0, g * dt);
		float dy = velocity.y * dt;
		Vector3 f = foot.position;
		BoxCollider2D ground = body.isKinematic || velocity.y > 0 ? null
			: Physics2D.OverlapCircle(new Vector2(f.x, f.y + dy), 0, 1 << LayerMask.NameToLayer("ground")) as BoxCollider2D;
		if (ground != null)
		{
			dy = ground.transform.position.y + ground.offset.y + ground.size.y * Math.Abs(ground.transform.localScale.y) / 2 - f.y;
			velocity = new Vector2(Mathf.MoveTowards(velocity.x, 0, 0.4f * g * dt), 0);
		}
		if (!body.isKinematic) transform.position += new Vector3(velocity.x * dt, dy, 0);
		Vector3 p = transform.localPosition;
		if (hero != null && (p.x < hero.minX || p.x > hero.maxX))
		{
			transform.localPosition = new Vector3(Mathf.Clamp(p.x, hero.minX, hero.maxX), p.y, p.z);
			velocity.x = 0;
		}
		body.velocity = velocity;
	}
}
