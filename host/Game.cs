// The Unity player's part: registers the scenes and prefabs, runs frames of 1/60 s of game time, and carries out the
// player's input commands (wait, key, tap, down, up, enter, exit, show) on the active scene.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public static class Game
{
	static bool registered;

	public static void Start(string scene)
	{
		if (!registered)
		{
			registered = true;
			Scenes.Register();
			Prefabs.Register();
		}
		// The game's data, Manager and SoundManager come with the boot scene, which goes first as in the player.
		SceneManager.LoadScene("boot");
		EngineLoop.Step();
		if (scene != "boot")
		{
			SceneManager.LoadScene(scene);
			EngineLoop.Step();
		}
	}

	public static void Quit()
	{
		EngineLoop.Quit();
	}

	// Carries out one input line; returns what it prints (show), else null.
	public static string Command(string line)
	{
		string[] parts = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (parts.Length == 0 || parts[0].StartsWith("#")) return null;
		string arg = parts.Length > 1 ? parts[1].Trim() : "";
		switch (parts[0])
		{
			case "wait": EngineLoop.Run(float.Parse(arg, CultureInfo.InvariantCulture)); return null;
			case "key": Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), arg)); EngineLoop.Step(); return null;
			case "show": return Show();
			case "tap": case "down": case "up": case "enter": case "exit":
				GameObject go = Find(arg);
				if (go == null || !go.activeInHierarchy) return "no object shown at " + arg + "\n";
				Press(parts[0], go);
				EngineLoop.Step();
				return null;
		}
		return "unknown command " + parts[0] + "\n";
	}

	// Presses the object as the player's pointer would.
	public static void Press(string how, GameObject go)
	{
		var data = new PointerEventData();
		Covered covered = Get<Covered>(go);
		if (covered != null && covered.by.activeInHierarchy) return;
		if (how == "tap")
		{
			Button button = go.GetComponents<Button>().Length > 0 ? go.GetComponent<Button>() : null;
			Toggle toggle = go.GetComponents<Toggle>().Length > 0 ? go.GetComponent<Toggle>() : null;
			EffectClickButton effect = go.GetComponent<EffectClickButton>();
			if (effect != null) effect.EventButton();
			else if (toggle != null && button == null) toggle.isOn = !toggle.isOn;
			else if (button != null && button.onClick != null && button.interactable) button.onClick.Invoke();
			if (effect != null || button != null || toggle != null) return;
			Press("down", go);
			Press("up", go);
			return;
		}
		foreach (MonoBehaviour m in go.GetComponents<MonoBehaviour>())
		{
			if (how == "down" && m is IPointerDownHandler d) d.OnPointerDown(data);
			if (how == "up" && m is IPointerUpHandler u) u.OnPointerUp(data);
			if (how == "enter" && m is IPointerEnterHandler en) en.OnPointerEnter(data);
			if (how == "exit" && m is IPointerExitHandler ex) ex.OnPointerExit(data);
		}
	}

	// The component if the object has one (GetComponent would make a missing engine-side one).
	public static T Get<T>(GameObject go) where T : Component
	{
		T[] all = go.GetComponents<T>();
		return all.Length > 0 ? all[0] : null;
	}

	// The object at a path of names from a root object, e.g. "Canvas/TapToPlay".
	public static GameObject Find(string path)
	{
		string[] names = path.Split('/');
		foreach (GameObject root in EngineLoop.Roots())
		{
			if (root == null || root.name != names[0] || !root.activeInHierarchy) continue;
			Transform t = root.transform;
			for (int i = 1; i < names.Length && t != null; i++) t = t.Find(names[i]);
			if (t != null) return t.gameObject;
		}
		return null;
	}

	// The screen: every active object that shows something, with its path.
	public static string Show()
	{
		var sb = new StringBuilder();
		sb.Append("[scene ").Append(SceneManager.GetActiveScene().name).Append("]\n");
		foreach (GameObject root in EngineLoop.Roots())
			if (root != null && root.activeInHierarchy) Show(root.transform, root.name, sb);
		return sb.ToString();
	}

	static void Show(Transform t, string path, StringBuilder sb)
	{
		Text text = Get<Text>(t.gameObject);
		Image image = Get<Image>(t.gameObject);
		if (text != null && text.enabled && !string.IsNullOrEmpty(text.text)) sb.Append(path).Append(": \"").Append(text.text).Append("\"\n");
		if (image != null && image.enabled && image.sprite != null) sb.Append(path).Append(": [").Append(image.sprite.name).Append("]\n");
		for (int i = 0; i < t.childCount; i++)
		{
			Transform c = t.GetChild(i);
			if (c.gameObject.activeSelf) Show(c, path + "/" + c.name, sb);
		}
	}
}

// Host-side: the press on this object goes to an overlay drawn over it while that one shows (a lock on a skill button).
public class Covered : MonoBehaviour
{
	public GameObject by;
}
