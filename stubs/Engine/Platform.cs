// Stand-in for the Unity engine's platform layer: the frame clock (Time), input fed by the console
// player, Debug's log, Application (data folder, URLs printed, a screenshot as a blank PNG, quit),
// the screen, PlayerPrefs kept in a file in the data folder, and the Android bridge, whose package
// list holds only this app.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float time;
		public static float deltaTime = 1f / 60f;
		public static float fixedDeltaTime = 0.02f;
		public static int frameCount;
	}

	/// <summary>
	/// Four keys numbered from 0, unlike Unity's KeyCode, whose values follow key codes (Escape is
	/// 27 there).
	/// </summary>
	public enum KeyCode { Escape, LeftArrow, RightArrow, S }

	/// <summary>Mouse and keys as the player feeds them; the Down/Up states last one frame.</summary>
	public static class Input
	{
		static bool sMouse, sMouseDown, sMouseUp;
		static readonly HashSet<KeyCode> sKeys = new HashSet<KeyCode>(), sKeysDown = new HashSet<KeyCode>(), sKeysUp = new HashSet<KeyCode>();
		public static Vector3 mousePosition;

		public static void SetMouseButton(bool down)
		{
			if (down == sMouse) return;
			sMouse = down;
			if (down) sMouseDown = true; else sMouseUp = true;
		}
		public static void SetKey(KeyCode key, bool down)
		{
			if (down && sKeys.Add(key)) sKeysDown.Add(key);
			if (!down && sKeys.Remove(key)) sKeysUp.Add(key);
		}
		internal static void EndFrame() { sMouseDown = sMouseUp = false; sKeysDown.Clear(); sKeysUp.Clear(); }

		/// <summary>
		/// Only the left button (0) is fed, so other buttons never report a press here.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => button == 0 && sMouseDown;
		public static bool GetMouseButtonUp(int button) => button == 0 && sMouseUp;
		public static bool GetKeyDown(KeyCode key) => sKeysDown.Contains(key);
		public static bool GetKeyUp(KeyCode key) => sKeysUp.Contains(key);
		/// <summary>
		/// Matches KeyCode names ignoring case, so "leftarrow" works but Unity's key name "left"
		/// does not, and an unknown name gives false where Unity throws.
		/// </summary>
		public static bool GetKeyDown(string name) => Enum.TryParse(name, true, out KeyCode k) && GetKeyDown(k);
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
	}

	public enum SystemLanguage { English, Korean }

	public static class Application
	{
		/// <summary>The data folder: the player sets it from its command line.</summary>
		public static string persistentDataPath = Directory.GetCurrentDirectory();
		public static string version = "1.0";
		public static string identifier = "";
		public static int targetFrameRate;
		public static bool isQuitting;

		/// <summary>From the machine's LANG: ko_* is Korean.</summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
				return lang.StartsWith("ko") ? SystemLanguage.Korean : SystemLanguage.English;
			}
		}

		public static void OpenURL(string url) { Console.WriteLine("[OpenURL] " + url); }
		/// <summary>
		/// Only sets the flag and prints a line, while Unity's Quit ends the player.
		/// </summary>
		public static void Quit() { isQuitting = true; Console.WriteLine("[Application] quit"); }

		/// <summary>Writes a blank PNG of the screen's size (times superSize).</summary>
		public static void CaptureScreenshot(string filename, int superSize = 1)
		{
			// The file is written at once, while Unity writes it at the end of the frame.
			int w = Screen.width * Math.Max(1, superSize), h = Screen.height * Math.Max(1, superSize);
			var raw = new MemoryStream();
			using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true))
			{
				byte[] row = new byte[1 + w * 3];
				for (int y = 0; y < h; y++) z.Write(row, 0, row.Length);
			}
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			var header = new MemoryStream();
			header.Write(BigEndian(w)); header.Write(BigEndian(h)); header.Write(new byte[] { 8, 2, 0, 0, 0 });
			Chunk(png, "IHDR", header.ToArray());
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			File.WriteAllBytes(Path.Combine(persistentDataPath, filename), png.ToArray());
		}
		static byte[] BigEndian(int v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
			uint crc = 0xFFFFFFFF;
			foreach (byte b in body)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
			}
			s.Write(BigEndian(data.Length)); s.Write(body); s.Write(BigEndian((int)~crc));
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed sizes here, while Unity's are read-only and report the device's screen.
		/// </summary>
		public static int width = 1080, height = 1920;
		public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
	}

	public static class QualitySettings
	{
		public static string[] names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		/// <summary>
		/// Empty body, so the level never changes, while Unity switches to it.
		/// </summary>
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { }
	}

	/// <summary>Kept as JSON in playerprefs.json in the data folder, written on every change.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> sValues;
		static string sPath;
		static Dictionary<string, string> Values
		{
			get
			{
				string path = Path.Combine(Application.persistentDataPath, "playerprefs.json");
				if (sValues == null || sPath != path)
				{
					sPath = path;
					sValues = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
				}
				return sValues;
			}
		}
		internal static void Reset() { sValues = null; }
		public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out string v) ? v : defaultValue;
		public static void SetString(string key, string value) { Values[key] = value; Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
		static void Save() { Directory.CreateDirectory(Application.persistentDataPath); File.WriteAllText(sPath, JsonSerializer.Serialize(Values)); }
	}

	/// <summary>The Android bridge: only what the package-manager walk uses. The list holds this app alone.</summary>
	public class AndroidJavaObject
	{
		protected object mValue;
		public AndroidJavaObject(object value) { mValue = value; }
		public T Call<T>(string method, params object[] args)
		{
			object r = method switch
			{
				"getPackageManager" => new AndroidJavaObject("PackageManager"),
				"getInstalledPackages" => new AndroidJavaObject(new List<string> { Application.identifier }),
				"size" => ((List<string>)mValue).Count,
				"get" => new AndroidJavaObject(((List<string>)mValue)[(int)args[0]]),
				_ => throw new Exception("AndroidJavaObject: no method " + method),
			};
			return (T)r;
		}
		public T Get<T>(string field) => field == "packageName" ? (T)mValue : throw new Exception("AndroidJavaObject: no field " + field);
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
		public T GetStatic<T>(string field) => field == "currentActivity" ? (T)(object)new AndroidJavaObject("Activity") : throw new Exception("AndroidJavaClass: no field " + field);
	}
}
