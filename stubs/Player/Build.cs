// The console player's scene-building helpers: engine scenes are not shipped, so the player makes
// each scene's objects in code. Art is blank: sprites and audio clips are empty placeholders.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Build
{
	/// <summary>A UI object under the parent, centred at (x, y) from the parent's centre, w by h.</summary>
	public static GameObject Node(Transform parent, string name, float x = 0, float y = 0, float w = 100, float h = 100)
	{
		var g = new GameObject(name, typeof(RectTransform));
		var rt = (RectTransform)g.transform;
		if (parent != null) rt.SetParent(parent, false);
		rt.sizeDelta = new Vector2(w, h);
		rt.anchoredPosition = new Vector2(x, y);
		return g;
	}

	/// <summary>A UI object that fills its parent (anchors 0 to 1, zero offsets).</summary>
	public static GameObject Full(Transform parent, string name)
	{
		GameObject g = Node(parent, name);
		var rt = (RectTransform)g.transform;
		rt.anchorMin = Vector2.zero; rt.anchorMax = Vector2.one; rt.sizeDelta = Vector2.zero;
		return g;
	}

	public static T Add<T>(GameObject g) where T : Component => g.AddComponent<T>();

	public static Image Image(Transform parent, string name, Color color, float x = 0, float y = 0, float w = 100, float h = 100)
	{
		Image image = Node(parent, name, x, y, w, h).AddComponent<Image>();
		image.color = color;
		image.sprite = Sprite(name);
		return image;
	}

	public static Text Text(Transform parent, string name, string text = "", float x = 0, float y = 0, float w = 400, float h = 80)
	{
		Text t = Node(parent, name, x, y, w, h).AddComponent<Text>();
		t.text = text;
		t.color = Color.black;
		return t;
	}

	/// <summary>A button with an image and a label; a tap calls the target's method by name, as a
	/// listener set in the editor does.</summary>
	public static Button Button(Transform parent, string name, string label, Component target, string method, float x = 0, float y = 0, float w = 300, float h = 120)
	{
		Image image = Image(parent, name, Color.white, x, y, w, h);
		Button b = image.gameObject.AddComponent<Button>();
		b.targetGraphic = image;
		if (label != null) Text(image.transform, "Text", label, 0, 0, w, h);
		if (target != null) b.onClick.AddPersistentListener(target, method);
		return b;
	}

	public static Slider Slider(Transform parent, string name, float x = 0, float y = 0, float w = 600, float h = 40)
	{
		Slider s = Node(parent, name, x, y, w, h).AddComponent<Slider>();
		Image(s.transform, "Fill", Color.gray, 0, 0, w, h);
		return s;
	}

	/// <summary>A template for Instantiate: out of the scene, never awake.</summary>
	public static GameObject Prefab(string name, float w = 100, float h = 100)
	{
		GameObject g = Node(null, name, 0, 0, w, h);
		Engine.MakeAsset(g);
		return g;
	}

	/// <summary>A screen-space canvas whose units are screen pixels.</summary>
	public static Canvas Canvas(string name = "Canvas")
	{
		GameObject g = Node(null, name, Screen.width / 2f, Screen.height / 2f, Screen.width, Screen.height);
		return g.AddComponent<Canvas>();
	}

	public static Camera Camera(string name = "Main Camera", bool main = true)
	{
		var g = new GameObject(name);
		if (main) g.tag = "MainCamera";
		Camera cam = g.AddComponent<Camera>();
		cam.orthographic = true;
		cam.orthographicSize = Screen.height / 2f;
		g.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, -1000);
		return cam;
	}

	public static Sprite Sprite(string name) => new Sprite { name = name };
	public static Sprite[] Sprites(params string[] names) => Array.ConvertAll(names, Sprite);
	public static AudioClip Clip(string name, float seconds = 0.3f) => AudioClip.Create(name, seconds);
}
