// Prefabs: the four heroes (Syvaza/Gameplay/Player/<id>: MainController, its skeleton, foot and Sword hitbox) and the
// support heroes (Syvaza/Gameplay/HeroSup/<id>: SupportHero, its skeleton and Sword hitbox).
using System;
using Spine;
using Spine.Unity;
using UnityEngine;

public static partial class Prefabs
{
	static readonly string[] heroIds = { "jord", "ruin", "blaze", "kuang" };
	static readonly string[] heroNames = { "Jord", "Ruin", "Blaze", "Kuang" };
	static readonly float[] heroSpeeds = { 3.0f, 3.2f, 3.1f, 3.3f };

	static void Heroes()
	{
		for (int i = 0; i < heroIds.Length; i++)
		{
			int h = i;
			Resources.RegisterPrefab("Syvaza/Gameplay/Player/" + heroIds[h], root => Hero(root, heroNames[h], heroSpeeds[h]));
			Resources.RegisterPrefab("Syvaza/Gameplay/HeroSup/" + heroIds[h], SupportHero);
		}
	}

	static void Hero(GameObject root, string name, float speed)
	{
		root.tag = "Player";
		root.AddComponent<BoxCollider2D>().size = new Vector2(1, 2);
		Rigidbody2D rig = root.AddComponent<Rigidbody2D>();
		SkeletonAnimation skeleton = Build.Make("Skeleton", root.transform).AddComponent<SkeletonAnimation>();
		skeleton.AnimationName = "idle";
		GameObject foot = Build.Make("Foot", root.transform);
		foot.transform.localPosition = new Vector3(0, -1, 0);

		MainController c = root.AddComponent<MainController>();
		c.skeleton = skeleton;
		c.rig = rig;
		c.foot = foot;
		c.namePlayer = name;
		Build.Field(c, "moveSpeed", speed);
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
