// Stand-in for the Unity engine's runtime services: Time (a virtual clock the player advances),
// Application (scene loads handed to the player, the persistent data folder from a setting),
// Resources (no art: a missing resource is a blank placeholder of the asked type, and a sprite
// sheet holds the blank sprites that the game's SpriteSheets.txt names), Debug (to standard
// error), Input (touches the player sets), PlayerPrefs (DeleteAll only, with nothing to delete:
// the game saves through PreviewLabs.PlayerPrefs), Caching.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static int frameCount { get; internal set; }

		public static float realtimeSinceStartup
		{
			get { return time; }
		}
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		/// <summary>Where the game keeps its save; the player sets it (its --data option).</summary>
		public static string persistentDataPath { get; set; } = System.IO.Path.Combine(Environment.CurrentDirectory, "save");
		/// <summary>The URLs the game asked the device to open.</summary>
		public static readonly List<string> openedURLs = new List<string>();
		public static bool isQuitting { get; internal set; }

		/// <summary>The scene is loaded at the end of the frame, as Unity does.</summary>
		public static void LoadLevel(string name)
		{
			Engine.pendingScene = name;
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			Engine.pendingScene = name;
			return new AsyncOperation();
		}

		/// <summary>This build has no Pro licence: the check stays in force and answers false.</summary>
		public static bool HasProLicense()
		{
			return false;
		}

		public static void OpenURL(string url)
		{
			openedURLs.Add(url);
			Debug.Log("Application.OpenURL: " + url);
		}

		public static void Quit()
		{
			isQuitting = true;
			Debug.Log("Application.Quit");
		}
	}

	public class AsyncOperation
	{
		public bool isDone
		{
			get { return Engine.pendingScene == null; }
		}

		public float progress
		{
			get { return isDone ? 1f : 0.9f; }
		}
	}

	public static class Resources
	{
		internal static readonly Dictionary<(string, Type), Object> assets = new Dictionary<(string, Type), Object>();

		public static Object Load(string path)
		{
			return Load(path, typeof(GameObject));
		}

		/// <summary>There is no art: each path gives one blank placeholder of the asked type, named after its last part.</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance == typeof(Object) ? typeof(GameObject) : systemTypeInstance;
			if (assets.TryGetValue((path, type), out Object found)) return found;
			string name = path.Substring(path.LastIndexOf('/') + 1);
			Object asset;
			if (type == typeof(GameObject)) asset = new GameObject(name, true) { blank = true };
			else if (typeof(Component).IsAssignableFrom(type)) asset = ((GameObject)Load(path, typeof(GameObject))).GetComponent(type) ?? new GameObject(name, true) { blank = true }.AddComponent(type);
			else
			{
				asset = (Object)Activator.CreateInstance(type, true);
				asset.name = name;
			}
			assets[(path, type)] = asset;
			return asset;
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			return (T[])LoadSheet(path, typeof(T));
		}

		static Dictionary<string, Sprite[]> sheets;

		/// <summary>
		/// There is no art to cut: a sheet that the game's SpriteSheets.txt lists holds one blank sprite
		/// per listed name, the same ones on every load; any other sheet holds none.
		/// </summary>
		internal static Array LoadSheet(string path, Type type)
		{
			if (sheets == null)
			{
				sheets = new Dictionary<string, Sprite[]>();
				using (System.IO.Stream stream = typeof(Resources).Assembly.GetManifestResourceStream("SpriteSheets.txt"))
				using (System.IO.StreamReader reader = new System.IO.StreamReader(stream))
				{
					string sheet = null;
					List<Sprite> sprites = new List<Sprite>();
					for (string line = reader.ReadLine(); ; line = reader.ReadLine())
					{
						if (line != null && (line.Trim().Length == 0 || line.StartsWith("#"))) continue;
						if (line == null || !char.IsWhiteSpace(line[0]))
						{
							if (sheet != null) sheets[sheet] = sprites.ToArray();
							if (line == null) break;
							sheet = line.Trim();
							sprites.Clear();
							continue;
						}
						foreach (string pattern in line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
						{
							foreach (string name in ExpandName(pattern)) sprites.Add(new Sprite { name = name });
						}
					}
				}
			}
			Array found = Array.CreateInstance(type, 0);
			if (type.IsAssignableFrom(typeof(Sprite)) && sheets.TryGetValue(path, out Sprite[] sheetSprites))
			{
				found = Array.CreateInstance(type, sheetSprites.Length);
				Array.Copy(sheetSprites, found, sheetSprites.Length);
			}
			return found;
		}

		/// <summary>"cat_{1..2}_{a,b}" gives cat_1_a, cat_1_b, cat_2_a, cat_2_b; {a..b} keeps the digits of a.</summary>
		static IEnumerable<string> ExpandName(string pattern)
		{
			int open = pattern.IndexOf('{');
			if (open < 0)
			{
				yield return pattern;
				yield break;
			}
			int close = pattern.IndexOf('}', open);
			string choices = pattern.Substring(open + 1, close - open - 1);
			List<string> parts = new List<string>();
			int dots = choices.IndexOf("..");
			if (dots < 0) parts.AddRange(choices.Split(','));
			else
			{
				string first = choices.Substring(0, dots);
				for (int i = int.Parse(first); i <= int.Parse(choices.Substring(dots + 2)); i++) parts.Add(i.ToString().PadLeft(first.Length, '0'));
			}
			foreach (string part in parts)
			{
				foreach (string rest in ExpandName(pattern.Substring(close + 1))) yield return pattern.Substring(0, open) + part + rest;
			}
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation();
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Error.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Console.Error.WriteLine("Warning: " + message);
		}

		public static void LogError(object message)
		{
			Console.Error.WriteLine("Error: " + message);
		}

		public static void LogException(Exception exception)
		{
			Console.Error.WriteLine("Exception: " + exception);
		}

		public static void Break()
		{
			Console.Error.WriteLine("Debug.Break");
		}
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
	}

	public static class Input
	{
		/// <summary>The fingers on the screen now; the player sets them.</summary>
		public static readonly List<Touch> touches = new List<Touch>();
		public static Vector3 mousePosition { get; set; }

		public static int touchCount
		{
			get { return touches.Count; }
		}

		public static Touch GetTouch(int index)
		{
			return touches[index];
		}
	}

	public static class PlayerPrefs
	{
		/// <summary>The game keeps its save in PreviewLabs.PlayerPrefs; nothing is stored here to delete.</summary>
		public static void DeleteAll()
		{
		}
	}

	public static class Caching
	{
		public static bool CleanCache()
		{
			return true;
		}
	}
}
