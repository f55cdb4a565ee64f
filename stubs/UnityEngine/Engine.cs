// Stand-in for the Unity engine's player loop. Not the engine: it runs the game's MonoBehaviours
// as Unity does (Awake and OnEnable on activation, Start before the first Update, Update on
// active enabled behaviours, coroutines, Invoke, Destroy at the end of the frame, scene loads),
// one frame per RunFrame on a virtual clock. The player (player/) drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public float at;
		}

		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		private static readonly List<Object> destroyQueue = new List<Object>();
		private static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
		private static bool loading;

		/// <summary>Builds a scene by name; the player registers it.</summary>
		public static Action<string> sceneLoader;
		/// <summary>Seconds of game time one frame takes.</summary>
		public static float frameStep = 1f / 30f;
		internal static string pendingScene;
		// The clock is counted in double, as Unity does, and handed to Time as float: a float sum of
		// 1/30 s steps drifts after days of game time and stops moving after about 24 days.
		private static double clock;

		/// <summary>The root objects now in the scene.</summary>
		public static GameObject[] Roots
		{
			get { return roots.ToArray(); }
		}

		/// <summary>Clears everything, as a fresh start of the player.</summary>
		public static void Reset()
		{
			roots.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroyQueue.Clear();
			pendingScene = null;
			clock = 0;
			Time.time = 0;
			Time.deltaTime = 0;
			Application.loadedLevelName = "";
			Application.isQuitting = false;
			Resources.assets.Clear();
			Input.touches.Clear();
		}

		/// <summary>Loads a scene now: the old scene's objects go, except those kept by DontDestroyOnLoad.</summary>
		public static void LoadScene(string sceneName)
		{
			pendingScene = null;
			foreach (GameObject root in roots.ToArray())
			{
				if (!root.keepOnLoad) DestroyNow(root);
			}
			Application.loadedLevelName = sceneName;
			loading = true;
			List<GameObject> before = new List<GameObject>(roots);
			try
			{
				sceneLoader?.Invoke(sceneName);
			}
			finally
			{
				loading = false;
			}
			foreach (GameObject root in roots.ToArray())
			{
				if (!before.Contains(root) && root.activeInHierarchy) Activate(root);
			}
		}

		/// <summary>One frame: the clock moves on, then Start, Update, coroutines, Invoke, destroys, scene load.</summary>
		public static void RunFrame()
		{
			Time.deltaTime = frameStep;
			clock += frameStep;
			Time.time = (float)clock;
			Time.frameCount++;
			// Behaviours that a Start activates are started too before any Update, as Unity does.
			List<MonoBehaviour> behaviours;
			bool starting;
			do
			{
				behaviours = new List<MonoBehaviour>();
				foreach (GameObject root in roots.ToArray()) Collect(root, behaviours);
				starting = false;
				foreach (MonoBehaviour b in behaviours)
				{
					if (!b.started && b.isActiveAndEnabled && !b.isDestroyed)
					{
						b.started = true;
						starting = true;
						Message(b, "Start", null);
					}
				}
			} while (starting);
			foreach (MonoBehaviour b in behaviours)
			{
				if (b.started && b.isActiveAndEnabled && !b.isDestroyed) Message(b, "Update", null);
			}
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (!co.done && co.startFrame < Time.frameCount && co.owner.isActiveAndEnabled) co.Step();
			}
			coroutines.RemoveAll(co => co.done || co.owner.isDestroyed);
			foreach (Invocation inv in invokes.ToArray())
			{
				if (inv.at > Time.time) continue;
				invokes.Remove(inv);
				if (!inv.owner.isDestroyed && inv.owner.isActiveAndEnabled) Message(inv.owner, inv.method, null);
			}
			foreach (Object o in destroyQueue.ToArray()) DestroyNow(o);
			destroyQueue.Clear();
			if (pendingScene != null) LoadScene(pendingScene);
		}

		/// <summary>Sends OnApplicationPause(paused) to every active object, as a device does.</summary>
		public static void Pause(bool paused)
		{
			Broadcast("OnApplicationPause", paused);
		}

		/// <summary>Sends OnApplicationQuit to every active object.</summary>
		public static void Quit()
		{
			Broadcast("OnApplicationQuit", null);
		}

		private static void Broadcast(string message, object value)
		{
			List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
			foreach (GameObject root in roots.ToArray()) Collect(root, behaviours);
			foreach (MonoBehaviour b in behaviours) Message(b, message, value);
		}

		private static void Collect(GameObject go, List<MonoBehaviour> list)
		{
			if (!go.active || go.isDestroyed) return;
			foreach (Component c in go.components)
			{
				if (c is MonoBehaviour b) list.Add(b);
			}
			foreach (Transform child in go.transform.children.ToArray()) Collect(child.gameObject, list);
		}

		/// <summary>Calls a message method by name (any access level); an exception is logged and the frame goes on.</summary>
		internal static void Message(Component c, string name, object value)
		{
			MethodInfo method = FindMethod(c.GetType(), name);
			if (method == null) return;
			try
			{
				ParameterInfo[] parameters = method.GetParameters();
				object result = method.Invoke(c, parameters.Length == 0 ? null : new object[] { value });
				if (result is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
		}

		private static MethodInfo FindMethod(Type type, string name)
		{
			if (methodCache.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsAbstract) { found = m; break; }
				}
				if (found != null) break;
			}
			methodCache[(type, name)] = found;
			return found;
		}

		/// <summary>An object became active in the hierarchy: Awake (once) and OnEnable on its subtree.</summary>
		internal static void Activate(GameObject go)
		{
			if (loading || go.isAsset) return;
			foreach (Component c in go.components.ToArray()) Awaken(c);
			foreach (Transform child in go.transform.children.ToArray())
			{
				if (child.gameObject.active) Activate(child.gameObject);
			}
		}

		internal static void Awaken(Component c)
		{
			if (loading || c.isDestroyed || !(c is MonoBehaviour b)) return;
			if (!b.awoken)
			{
				b.awoken = true;
				Message(b, "Awake", null);
			}
			if (b.enabled && !b.enableCalled && !b.isDestroyed) Enable(b);
		}

		/// <summary>
		/// A component of a blank object: the references the scene would have set in its fields
		/// (components, sprites, clips and arrays of them) are blank placeholders; an array holds
		/// the sheet "object/field" (Resources.LoadSheet), empty unless SpriteSheets.txt lists it.
		/// GameObject and Transform fields stay as they are: the game sets those to objects of its
		/// own hierarchy, and one it leaves unset is null, as in Unity.
		/// </summary>
		internal static void FillBlankReferences(Component c)
		{
			for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || f.GetValue(c) != null) continue;
					Type type = f.FieldType;
					if (type.IsArray && typeof(Object).IsAssignableFrom(type.GetElementType())) f.SetValue(c, Resources.LoadSheet(c.name + "/" + f.Name, type.GetElementType()));
					else if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(Object) && type != typeof(GameObject) && type != typeof(Transform)) f.SetValue(c, Resources.Load(c.name + "/" + f.Name, type));
				}
			}
		}

		internal static void AwakeOnly(Component c)
		{
			if (loading || c.isDestroyed || !(c is MonoBehaviour b) || b.awoken) return;
			b.awoken = true;
			Message(b, "Awake", null);
		}

		internal static void Enable(Behaviour b)
		{
			b.enableCalled = true;
			Message(b, "OnEnable", null);
		}

		internal static void Disable(Behaviour b)
		{
			b.enableCalled = false;
			Message(b, "OnDisable", null);
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (Transform child in go.transform.children.ToArray())
			{
				if (child.gameObject.active) Deactivate(child.gameObject);
			}
			foreach (Component c in go.components.ToArray())
			{
				if (c is Behaviour b && b.enableCalled) Disable(b);
			}
		}

		internal static void Destroy(Object obj)
		{
			if (obj == null || destroyQueue.Contains(obj)) return;
			destroyQueue.Add(obj);
		}

		private static void DestroyNow(Object obj)
		{
			if (obj.isDestroyed) return;
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy) Deactivate(go);
				DestroyTree(go);
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				roots.Remove(go);
			}
			else if (obj is Component c)
			{
				if (c is Behaviour b && b.enableCalled) Disable(b);
				if (c is MonoBehaviour mb && mb.awoken) Message(mb, "OnDestroy", null);
				c.isDestroyed = true;
				c.gameObject.components.Remove(c);
			}
			else
			{
				obj.isDestroyed = true;
			}
		}

		private static void DestroyTree(GameObject go)
		{
			foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
			foreach (Component c in go.components)
			{
				if (c is MonoBehaviour mb && mb.awoken) Message(mb, "OnDestroy", null);
				c.isDestroyed = true;
			}
			go.isDestroyed = true;
		}

		/// <summary>
		/// Instantiate: a deep copy of the hierarchy; each component is made anew and gets the
		/// fields Unity serializes (public or [SerializeField]), references into the copied
		/// hierarchy pointing into the copy.
		/// </summary>
		internal static GameObject Clone(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			bool wasLoading = loading;
			loading = true;
			GameObject copy;
			try
			{
				copy = CloneTree(original, null, map);
				copy.name = original.name + "(Clone)";
				foreach (KeyValuePair<Object, Object> pair in map)
				{
					if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
				}
			}
			finally
			{
				loading = wasLoading;
			}
			if (copy.activeInHierarchy) Activate(copy);
			return copy;
		}

		private static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(original.name);
			copy.blank = original.blank;
			copy.active = original.active;
			copy.tag = original.tag;
			map[original] = copy;
			Transform t = copy.transform;
			t.localPosition = original.transform.localPosition;
			t.localScale = original.transform.localScale;
			t.localEulerAngles = original.transform.localEulerAngles;
			map[original.transform] = t;
			foreach (Component c in original.components)
			{
				if (c is Transform || c.isDestroyed) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.AddComponentInternal(cc);
				map[c] = cc;
			}
			if (parent != null) t.SetParent(parent);
			foreach (Transform child in original.transform.children.ToArray())
			{
				if (!child.gameObject.isDestroyed) CloneTree(child.gameObject, t, map);
			}
			return copy;
		}

		private static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsLiteral) continue;
					if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
			}
		}

		private static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(CopyValue(item, map));
				return copy;
			}
			return value;
		}
	}

	public sealed class Coroutine
	{
		internal readonly MonoBehaviour owner;
		private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		private float waitUntil;
		private Coroutine waitFor;
		internal bool done;
		internal readonly int startFrame = Time.frameCount;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}

		/// <summary>Runs the routine to its next yield, unless it still waits.</summary>
		internal void Step()
		{
			if (done || Time.time < waitUntil) return;
			if (waitFor != null && !waitFor.done) return;
			waitFor = null;
			while (stack.Count > 0)
			{
				IEnumerator top = stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					done = true;
					return;
				}
				if (!more)
				{
					stack.Pop();
					continue;
				}
				object y = top.Current;
				if (y is WaitForSeconds w) waitUntil = Time.time + w.seconds - 0.0001f;
				else if (y is IEnumerator nested) { stack.Push(nested); continue; }
				else if (y is Coroutine c) waitFor = c;
				else if (y is AsyncOperation) { }
				return;
			}
			done = true;
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public RequireComponent(Type type) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}
}
