// Stand-in for the Unity engine's runtime services: Time (a virtual clock the player advances),
// Application (scene loads handed to the player, the persistent data folder from a setting),
// Resources (no art: a missing resource is a blank placeholder of the asked type), Debug (to
// standard error), Input (touches the player sets), PlayerPrefs (in memory), Caching.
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

		/// <summary>A sheet of no sprites: there is no art to cut.</summary>
		public static T[] LoadAll<T>(string path) where T : Object
		{
			return new T[0];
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

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled,
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
		public int fingerId { get; set; }
		public TouchPhase phase { get; set; }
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
		private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static void DeleteAll()
		{
			values.Clear();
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
