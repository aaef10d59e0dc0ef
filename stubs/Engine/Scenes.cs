// Stand-in for Unity's scene manager and Resources. The console player registers a builder for
// each scene it has and the prefabs by path; a scene loads at the start of the next frame, as in
// the engine, and unloading destroys that scene's objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		public string name;
		public Scene(string name) { this.name = name; }
	}

	public static class SceneManager
	{
		internal static string sLoadingScene;
		internal static readonly List<string> sLoaded = new List<string>();
		static readonly Dictionary<string, Action> sBuilders = new Dictionary<string, Action>();
		static readonly List<string> sPending = new List<string>();
		public static event Action<Scene> sceneUnloaded;

		/// <summary>The player's scenes: a builder makes the scene's objects in code.</summary>
		public static void Register(string name, Action builder) { sBuilders[name] = builder; }

		public static void LoadScene(string name, LoadSceneMode mode = LoadSceneMode.Single)
		{
			if (!sBuilders.ContainsKey(name))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
				return;
			}
			if (mode == LoadSceneMode.Single) foreach (string s in sLoaded.ToList()) Unload(s);
			sPending.Add(name);
		}

		static void LoadNow(string name)
		{
			string outer = sLoadingScene;
			sLoadingScene = name;
			sLoaded.Add(name);
			try { Engine.Build(sBuilders[name]); }
			finally { sLoadingScene = outer ?? sLoaded[0]; }
		}

		internal static void Reset() { sLoaded.Clear(); sPending.Clear(); sLoadingScene = null; sceneUnloaded = null; }

		internal static void LoadPending()
		{
			var list = sPending.ToList();
			sPending.Clear();
			foreach (string name in list) LoadNow(name);
		}

		public static AsyncOperation UnloadSceneAsync(string name)
		{
			if (!sLoaded.Contains(name)) { Debug.LogError("Scene to unload is invalid"); return null; }
			Unload(name);
			return new AsyncOperation();
		}
		public static AsyncOperation UnloadSceneAsync(Scene scene) => UnloadSceneAsync(scene.name);

		static void Unload(string name)
		{
			sLoaded.Remove(name);
			foreach (GameObject g in Engine.sRoots.Where(r => r.mScene == name).ToList()) Engine.DestroyNow(g);
			sceneUnloaded?.Invoke(new Scene(name));
		}
	}
}

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction { }

	public static class Resources
	{
		static readonly Dictionary<string, Object> sAssets = new Dictionary<string, Object>();

		/// <summary>The player's prefabs, by their path under Resources.</summary>
		public static void Add(string path, Object asset) { sAssets[path] = asset; }
		public static Object Load(string path) => sAssets.TryGetValue(path, out Object o) ? o : null;
		public static Object Load(string path, Type type) => Load(path) is Object o && type.IsInstanceOfType(o) ? o : null;
	}
}
