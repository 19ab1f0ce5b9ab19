// Prefabs: Gameplay: the effects (Syvaza/Gameplay/Effect/<type>), coin (CoinDrop), item (ItemDrop), the gift bat
// (BatGift with GiftVideo) and the map props (Syvaza/background/<map>/<prop>). Projectiles: see Prefabs.Enemies.cs.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Prefabs
{
	// The effects spawned by PoolingSystem; the first four show a number (child 0 / child 0 Text); Dead1 is also the
	// kamikaze's bomb (Boom hurts the hero in its trigger box); the support hero comes and goes in a trailing splash.
	public static readonly string[] effects = { "hpEnemy", "hpPlayer", "critDam", "CoinEffect", "invulnerable", "Blood", "Dead1", "HeroSupport", "EffectHoiSinh" };

	static void Gameplay()
	{
		for (int i = 0; i < effects.Length; i++)
		{
			int n = i;
			Resources.RegisterPrefab("Syvaza/Gameplay/Effect/" + effects[i], root =>
			{
				if (n < 4) Build.Label("Text", Build.Make("Canvas", root.transform).transform);
				if (effects[n] == "Dead1") { Box(root, 3, 2, true); root.AddComponent<Boom>(); }
				if (effects[n] == "HeroSupport") { root.AddComponent<TrailRenderer>(); root.AddComponent<TrailSplash>(); }
			});
		}
		Resources.RegisterPrefab("Syvaza/Gameplay/coin", root =>
		{
			root.AddComponent<Rigidbody2D>();
			Lands(root, -0.25f);
			root.AddComponent<SpriteRenderer>();
			root.AddComponent<CoinDrop>();
		});
		Resources.RegisterPrefab("Syvaza/Gameplay/item", root =>
		{
			root.AddComponent<Rigidbody2D>();
			Lands(root, -0.25f);
			ItemDrop drop = root.AddComponent<ItemDrop>();
			GameObject item = Build.Make("Item", root.transform);
			item.AddComponent<SpriteRenderer>();
			Build.Field(drop, "item", item);
			Build.Field(drop, "name", Build.Label("Name", Build.Make("Canvas", root.transform).transform).gameObject);
		});
		Resources.RegisterPrefab("Syvaza/Gameplay/BatGift", BatGift);

		Resources.RegisterPrefab("Syvaza/background/map1/CoiXayGio", root => Build.Make("Blades", root.transform).AddComponent<CoiXayGio>());
		Resources.RegisterPrefab("Syvaza/background/map3/CoiXayNuoc", root => Build.Make("Wheel", root.transform).AddComponent<CoiXayGio>());
		foreach (string prop in new[] { "map1/muaroi", "map2/laroi", "map4/cong" })
			Resources.RegisterPrefab("Syvaza/background/" + prop, root => root.AddComponent<SpriteRenderer>());
	}

	// The bat flies in from the right with the gift (GiftVideo) and lets it fall over the hero; near the gift, its
	// Watch button (world-space canvas) shows.
	static void BatGift(GameObject root)
	{
		root.AddComponent<SpriteRenderer>();
		GameObject gift = Build.Make("Gift", root.transform);
		gift.AddComponent<SpriteRenderer>();
		GiftVideo video = gift.AddComponent<GiftVideo>();
		Rigidbody2D rig = gift.AddComponent<Rigidbody2D>();
		rig.bodyType = RigidbodyType2D.Kinematic;
		Lands(gift, -0.25f);
		Transform canvas = Build.Make("Canvas", gift.transform).transform;
		GameObject watch = Build.Button("Watch", canvas, video.WatchVideo, "Watch a video for a gift").gameObject;
		watch.SetActive(false);
		Build.Field(video, "BtnWatch", watch);
		Build.Field(video, "rig", rig);
		root.AddComponent<BatFlight>().gift = video;
	}
}

// Stand-in for the gift bat's flight animation (an Animator clip, not here): it flies left at 2 units a second and its
// animation event drops the gift (GiftVideo.GiftDrop) once it is over the hero.
public class BatFlight : MonoBehaviour
{
	public GiftVideo gift;
	public float speed = 2;

	void Update()
	{
		transform.position += new Vector3(-speed * Time.deltaTime, 0, 0);
		if (!gift.isDrop && MainController.Instance != null && Math.Abs(transform.position.x - MainController.Instance.transform.position.x) < 0.5f)
		{
			gift.GiftDrop();
		}
	}
}
