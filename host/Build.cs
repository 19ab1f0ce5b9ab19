// Small helpers for the scene and prefab builders of the host (what Unity's editor would have laid out).
using UnityEngine;
using UnityEngine.UI;

public static class Build
{
	public static GameObject Make(string name, Transform parent = null, bool active = true)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		if (!active) go.SetActive(false);
		return go;
	}

	public static Text Label(string name, Transform parent, string text = "")
	{
		Text t = Make(name, parent).AddComponent<Text>();
		t.text = text;
		return t;
	}

	public static Button Button(string name, Transform parent, UnityEngine.Events.UnityAction onClick = null, string label = null)
	{
		GameObject go = Make(name, parent);
		go.AddComponent<Image>();
		Button b = go.AddComponent<Button>();
		if (onClick != null) b.onClick.AddListener(onClick);
		if (label != null) Label("Text", go.transform, label);
		return b;
	}

	// Sets an inspector field of a component, private [SerializeField] ones and those of base classes too.
	public static void Field(object target, string name, object value)
	{
		for (System.Type t = target.GetType(); t != null; t = t.BaseType)
		{
			System.Reflection.FieldInfo f = t.GetField(name, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly);
			if (f != null) { f.SetValue(target, value); return; }
		}
		throw new System.MissingFieldException(target.GetType().Name, name);
	}

	// ---- menus (ChooseHero, Upgrade) ----
	public static readonly string[] HeroIds = { "jord", "ruin", "blaze", "kuang" };

	// Sets several inspector fields: name, value, name, value...
	public static void Fields(object target, params object[] pairs)
	{
		for (int i = 0; i < pairs.Length; i += 2) Field(target, (string)pairs[i], pairs[i + 1]);
	}

	// Empty children up to the index that the scripts read next (named as the engine would make them).
	public static void Pad(Transform parent, int count)
	{
		while (parent.childCount < count) Make("Child" + parent.childCount, parent);
	}

	// Children named for what they show, each with its Text in a child "Value".
	public static void Values(Transform parent, params string[] names)
	{
		foreach (string n in names) Label("Value", Make(n, parent).transform);
	}

	// A button run by EffectClickButton: the game's code sets its action.
	public static GameObject Effect(string name, Transform parent, string label = null, bool active = true)
	{
		GameObject go = Make(name, parent, active);
		go.AddComponent<Image>();
		go.AddComponent<EffectClickButton>().speed = new Vector3(0.05f, 0.05f, 0f);
		if (label != null) Label("Text", go.transform, label);
		return go;
	}

	// A toggle wired to its handler; those of a group act as Unity's ToggleGroup: turning one on turns the others
	// off first, and the one that is on can't be switched off.
	public static Toggle Toggle(string name, Transform parent, UnityEngine.Events.UnityAction<Toggle> handler,
		System.Collections.Generic.List<Toggle> group, string label = null)
	{
		GameObject go = Make(name, parent);
		go.AddComponent<Image>();
		Toggle t = go.AddComponent<Toggle>();
		if (group != null)
		{
			group.Add(t);
			t.onValueChanged.AddListener(on =>
			{
				if (on) { foreach (Toggle o in group) if (o != t) o.isOn = false; }
				else if (!group.Exists(o => o.isOn)) t.isOn = true;
			});
		}
		t.onValueChanged.AddListener(on => handler(t));
		if (label != null) Label("Text", go.transform, label);
		return t;
	}

	// A hidden dialog: Box with 0 Message, 1 Title, 2 and 3 the buttons (wired here, or by the game's code if null).
	public static GameObject Dialog(string name, Transform parent, string title, string message, string a, string b,
		UnityEngine.Events.UnityAction onA, UnityEngine.Events.UnityAction onB)
	{
		GameObject go = Make(name, parent);
		Transform box = Make("Box", go.transform).transform;
		Label("Message", box, message);
		Label("Title", box, title);
		Button(a, box, onA, a.ToUpper());
		Button(b, box, onB, b.ToUpper());
		go.SetActive(false);
		return go;
	}

	// The four heroes' Spine figures (jord, ruin, blaze, kuang) idling, hidden until the game shows the picked one.
	public static GameObject[] Heroes(Transform parent)
	{
		var list = new GameObject[HeroIds.Length];
		for (int i = 0; i < list.Length; i++)
		{
			list[i] = Make(HeroIds[i], parent, false);
			Spine.Unity.SkeletonGraphic ske = list[i].AddComponent<Spine.Unity.SkeletonGraphic>();
			ske.AnimationState.SetAnimation(0, "idle", true);
			MixAnimationHero mix = list[i].AddComponent<MixAnimationHero>();
			Fields(mix, "ske", ske, "idle1", "idle", "idle2", "idle2");
		}
		return list;
	}
}
