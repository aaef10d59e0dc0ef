using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the console player on a fresh engine and a new data folder, and runs its commands.</summary>
public static class Harness
{
	/// <summary>The game's singletons that a new run of the program would not have.</summary>
	static readonly (Type type, string field)[] sSingletons =
	{
		(typeof(GameManager), "instance"), (typeof(BrainGameManager), "instance"), (typeof(GameSession), "instance"),
		(typeof(AudioManager), "instance"), (typeof(AdsManager), "instance"), (typeof(GameRecordManager), "instance"),
		(typeof(LocalNotificationManager), "instance"), (typeof(SocialManager), "mInit"), (typeof(SocialManager), "mAuthing"),
	};

	static readonly System.Collections.Generic.List<string> sFolders = new System.Collections.Generic.List<string>();

	static Harness()
	{
		AppDomain.CurrentDomain.ProcessExit += (s, e) => sFolders.ForEach(d => Directory.Delete(d, true));
	}

	public static string NewData()
	{
		string d = Directory.CreateTempSubdirectory("braintime-test-").FullName;
		sFolders.Add(d);
		return d;
	}

	/// <summary>Starts the scene as the program does; the data folder is new unless one is given.</summary>
	public static string Start(string scene = "main", string data = null)
	{
		data ??= NewData();
		Engine.Reset();
		foreach (var (type, field) in sSingletons)
		{
			FieldInfo f = type.GetField(field, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
			f?.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
		}
		Player.Start(data, scene);
		return data;
	}

	/// <summary>Runs player commands, one a line; returns what they print.</summary>
	public static string Run(params string[] commands) => string.Concat(commands.Select(Player.Run));

	public static List<T> All<T>() => Engine.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToList();

	public static int Score => Find<HUDDisplay>().score;

	/// <summary>Taps a UI object where it is on the screen.</summary>
	public static void Tap(Component c) => Run(FormattableString.Invariant($"tap {c.transform.position.x} {c.transform.position.y}"));

	/// <summary>The tap command on a 3D object where the main camera shows it.</summary>
	public static string TapOn(Component c)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(c.transform.position);
		return FormattableString.Invariant($"tap {p.x:0} {p.y:0}");
	}

	public static T Find<T>() where T : Component => Engine.AllObjects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
}
