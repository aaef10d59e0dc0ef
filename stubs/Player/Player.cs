// The console player: the part of the engine's player that starts the game. It loads the main
// scene (or one game scene), runs the frames at 60 a second and turns typed commands into taps,
// drags and key presses; `show` prints the screen as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Player
{
	static List<Button> sHandles = new List<Button>();
	static Button sPressed;

	public static int Main(string[] args)
	{
		string data = Path.Combine(Directory.GetCurrentDirectory(), "data"), scene = "main";
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
			else scene = args[i];
		}
		Start(data, scene);
		string line;
		while (!Application.isQuitting && (line = Console.ReadLine()) != null)
		{
			if (line.Trim() == "quit") break;
			Console.Write(Run(line));
		}
		return 0;
	}

	/// <summary>Chooses the data folder, registers the scenes and loads the first one.</summary>
	public static void Start(string data, string scene)
	{
		Directory.CreateDirectory(data);
		Application.persistentDataPath = Path.GetFullPath(data);
		Application.identifier = GameConfig.mGooglePlayAppID;
		Scenes.Register();
		SceneManager.LoadScene(scene);
		Engine.Step();
	}

	/// <summary>One command; returns what it prints.</summary>
	public static string Run(string line)
	{
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return "";
		float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
		switch (w[0])
		{
			case "wait": Frames((int)Math.Round(F(1) * 60)); return "";
			case "show": return Show();
			case "click": return Click(string.Join(" ", w.Skip(1)));
			case "tap": Drag(new Vector2(F(1), F(2))); return "";
			case "drag": Drag(Enumerable.Range(0, (w.Length - 1) / 2).Select(i => new Vector2(F(1 + 2 * i), F(2 + 2 * i))).ToArray()); return "";
			case "key":
				if (!Enum.TryParse(w[1], true, out KeyCode key)) return "no key " + w[1] + "\n";
				Input.SetKey(key, true); Frames(1);
				Input.SetKey(key, false); Frames(1);
				return "";
			default: return "commands: wait S, show, click N|PATH, tap X Y, drag X1 Y1 X2 Y2 [X3 Y3 ...], key NAME, quit\n";
		}
	}

	public static void Frames(int n)
	{
		for (int i = 0; i < n && !Application.isQuitting; i++) Engine.Step();
	}

	public static string PathOf(GameObject g) => g.transform.parent == null ? g.name : PathOf(g.transform.parent.gameObject) + "/" + g.name;

	static Vector2 ScreenPosition(GameObject g)
	{
		if (g.transform is RectTransform) return g.transform.position;
		Camera cam = Camera.main;
		return cam == null ? (Vector2)g.transform.position : (Vector2)cam.WorldToScreenPoint(g.transform.position);
	}

	/// <summary>Each active object: path, handle of a button, text, colour, screen position.</summary>
	public static string Show()
	{
		var sb = new System.Text.StringBuilder();
		sHandles = new List<Button>();
		foreach (GameObject g in Engine.AllObjects().Where(o => o.activeInHierarchy))
		{
			sb.Append(PathOf(g));
			Button b = g.GetComponent<Button>();
			if (b != null && b.isActiveAndEnabled) { sHandles.Add(b); sb.Append(" [" + sHandles.Count + "]"); }
			Text t = g.GetComponent<Text>();
			if (t != null && t.enabled) sb.Append(" \"" + t.text.Replace("\n", "\\n") + "\"");
			Graphic gr = g.GetComponent<Graphic>();
			Renderer r = g.GetComponent<Renderer>();
			if (gr is Image img) sb.Append(" " + gr.color + (img.sprite != null && img.sprite.name != g.name ? " sprite " + img.sprite.name : ""));
			else if (r != null) sb.Append(" " + r.sharedMaterial.color);
			MeshFilter m = g.GetComponent<MeshFilter>();
			if (m != null && m.sharedMesh != null) sb.Append(" mesh of " + m.sharedMesh.vertices.Length + " points");
			Slider s = g.GetComponent<Slider>();
			if (s != null) sb.Append(" value " + s.value.ToString("0.##", CultureInfo.InvariantCulture) + "/" + s.maxValue.ToString("0.##", CultureInfo.InvariantCulture));
			Vector2 p = ScreenPosition(g);
			sb.Append(string.Format(CultureInfo.InvariantCulture, " @({0:0},{1:0})\n", p.x, p.y));
		}
		foreach (var n in Unity.Notifications.Android.AndroidNotificationCenter.Scheduled)
			sb.Append("notification: " + n.Title + ": " + n.Text + " at " + n.FireTime.ToString("yyyy-MM-dd HH:mm") + "\n");
		return sb.ToString();
	}

	/// <summary>Presses a button by its handle from the last show, or by its path.</summary>
	public static string Click(string which)
	{
		Button b = int.TryParse(which, out int n) ? sHandles.ElementAtOrDefault(n - 1)
			: Engine.AllObjects().Where(g => g.activeInHierarchy && PathOf(g) == which).Select(g => g.GetComponent<Button>()).FirstOrDefault(x => x != null);
		if (b == null || !b) return "no button " + which + "\n";
		Drag(b.transform.position);
		return "";
	}

	/// <summary>Mouse down at the first point, moves through the others over frames, up at the
	/// last. As the engine's event system, a press and release on the same button (the topmost
	/// graphic under the pointer) clicks it.</summary>
	static void Drag(params Vector2[] points)
	{
		Vector2 a = points[0];
		Input.mousePosition = a;
		Input.SetMouseButton(true);
		sPressed = ButtonAt(a);
		Frames(1);
		if (points.Length == 1) Frames(1);
		foreach (Vector2 b in points.Skip(1))
		{
			for (int i = 1; i <= 10; i++)
			{
				Input.mousePosition = Vector2.Lerp(a, b, i / 10f);
				Frames(1);
			}
			a = b;
		}
		Input.SetMouseButton(false);
		if (sPressed != null && sPressed == ButtonAt(a)) sPressed.Press();
		Frames(1);
	}

	static Button ButtonAt(Vector2 p)
	{
		Graphic top = null;
		foreach (GameObject g in Engine.AllObjects().Where(o => o.activeInHierarchy))
		{
			Graphic gr = g.GetComponent<Graphic>();
			if (gr != null && gr.enabled && gr.raycastTarget && RectTransformUtility.RectangleContainsScreenPoint((RectTransform)g.transform, p)) top = gr;
		}
		return top == null ? null : top.GetComponentInParent<Button>();
	}
}
