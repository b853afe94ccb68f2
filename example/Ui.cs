using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What a scene file would hold, made in code: objects, UI widgets joined to their handlers, and
/// the screen as a player sees it.
/// </summary>
public static class Ui
{
	public static GameObject Obj(string name, Transform parent, bool active = true)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent, false);
		go.SetActive(active);
		return go;
	}

	public static GameObject Obj(string name, Transform parent, Vector3 position)
	{
		var go = Obj(name, parent);
		go.transform.localPosition = position;
		return go;
	}

	public static T Add<T>(string name, Transform parent, bool active = true) where T : Component
	{
		return Obj(name, parent, active).AddComponent<T>();
	}

	public static Text Label(string name, Transform parent, string text = "")
	{
		var label = Add<Text>(name, parent);
		label.text = text;
		return label;
	}

	public static Button Btn(string name, Transform parent, Action click, bool active = true)
	{
		var go = Obj(name, parent, active);
		go.AddComponent<Image>();
		var button = go.AddComponent<Button>();
		if (click != null) button.onClick.AddListener(click);
		return button;
	}

	public static Slider Slide(string name, Transform parent, Action<Slider> changed)
	{
		var slider = Add<Slider>(name, parent);
		slider.onValueChanged.AddListener(v => changed(slider));
		return slider;
	}

	public static Sprite Sprite(string name)
	{
		return new Sprite { name = name };
	}

	/// <summary>
	/// The active texts, buttons and sliders, in scene order, then what is seen of the game world.
	/// </summary>
	public static string Screen()
	{
		var sb = new StringBuilder();
		foreach (var root in Engine.Roots) Walk(root.transform, sb);
		var mc = MainController.Instance;
		if (mc != null && Engine.SceneName == "Game") GameWorld.Describe(mc, sb);
		return sb.ToString();
	}

	static void Walk(Transform t, StringBuilder sb)
	{
		if (!t.gameObject.activeSelf) return;
		var text = t.GetComponent<Text>();
		if (text != null && text.enabled && text.text != "") sb.AppendLine(t.name + ": " + text.text.Replace("\n", " "));
		var button = t.GetComponent<Button>();
		if (button != null)
		{
			var image = t.GetComponent<Image>();
			sb.AppendLine("[" + t.name + "]" + (image != null && image.sprite != null ? " (" + image.sprite.name + ")" : "")
				+ (image != null && image.color.a == 0 ? " dim" : "") + (button.enabled && button.interactable ? "" : " locked"));
		}
		var slider = t.GetComponent<Slider>();
		if (slider != null) sb.AppendLine(t.name + " = " + slider.value.ToString("0.00"));
		for (int i = 0; i < t.childCount; i++) Walk(t.GetChild(i), sb);
	}

	/// <summary>
	/// A tap on the active button with this name; false when there is none to tap.
	/// </summary>
	public static bool Tap(string name)
	{
		var go = GameObject.Find(name);
		var button = go == null ? null : go.GetComponent<Button>();
		if (button == null || !button.enabled || !button.interactable) return false;
		button.onClick.Invoke();
		return true;
	}

	public static bool SetSlider(string name, float value)
	{
		var go = GameObject.Find(name);
		var slider = go == null ? null : go.GetComponent<Slider>();
		if (slider == null) return false;
		slider.value = value;
		return true;
	}
}
