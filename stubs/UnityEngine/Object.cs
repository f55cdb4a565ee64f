// Stand-in for the Unity engine (UnityEngine): the object model (Object, GameObject, Component,
// Transform, Behaviour, MonoBehaviour). Not the engine: only the members the game calls, run by
// the frame loop in Engine.cs as Unity would run them. Scenes and art are not rebuilt: objects
// marked blank (placeholders and the player's scene objects) create a missing child on Find and
// add a missing component on GetComponent<T>().
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		private string objectName;
		internal bool isDestroyed;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		public override string ToString()
		{
			return name + " (" + GetType().Name + ")";
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.isDestroyed;
			bool bNull = ReferenceEquals(b, null) || b.isDestroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return o != null;
		}

		public override bool Equals(object other)
		{
			return other is Object o ? this == o : other == null && isDestroyed;
		}

		public override int GetHashCode()
		{
			return RuntimeHelpers.GetHashCode(this);
		}

		public static Object Instantiate(Object original)
		{
			if (original is GameObject go) return Engine.Clone(go);
			if (original is Component c) return Engine.Clone(c.gameObject).GetComponentByType(c.GetType());
			// An object that is neither a GameObject nor a Component comes back as itself in this
			// stub, unlike Unity, which makes a new copy of any Object.
			return original;
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		public static void Destroy(Object obj)
		{
			Engine.Destroy(obj);
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			// A child object marks its whole root in this stub; Unity keeps only root objects this
			// way and, for a child, warns and keeps nothing.
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool keepOnLoad;
		internal bool isAsset;
		/// <summary>A placeholder: Find creates missing children, GetComponent adds missing components.</summary>
		public bool blank;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			AddComponentInternal(new Transform());
			Engine.roots.Add(this);
		}

		internal GameObject(string name, bool asset)
		{
			this.name = name;
			isAsset = asset;
			AddComponentInternal(new Transform());
			if (!asset) Engine.roots.Add(this);
		}

		public Transform transform
		{
			get { return (Transform)components[0]; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return active; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (isAsset || isDestroyed) return false;
				for (Transform t = transform; t != null; t = t.parent)
				{
					if (!t.gameObject.active) return false;
				}
				return true;
			}
		}

		/// <summary>
		/// Any tag is accepted in this stub; Unity throws when a tag is set that the project has
		/// not defined.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool wasActive = activeInHierarchy;
			active = value;
			bool isActive = activeInHierarchy;
			if (!wasActive && isActive) Engine.Activate(this);
			else if (wasActive && !isActive) Engine.Deactivate(this);
		}

		internal void AddComponentInternal(Component c)
		{
			c.gameObject = this;
			c.name = name;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			AddComponentInternal(c);
			if (blank) Engine.FillBlankReferences(c);
			if (activeInHierarchy) Engine.Awaken(c);
			return c;
		}

		internal Component GetComponentByType(Type type)
		{
			foreach (Component c in components)
			{
				if (!c.isDestroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public T GetComponent<T>()
		{
			Component c = GetComponentByType(typeof(T));
			if (c == null && blank && typeof(Component).IsAssignableFrom(typeof(T)) && !typeof(T).IsAbstract)
			{
				// A component the scene would have held: it woke when the scene's layouts were
				// first activated, even if its object is inactive now.
				c = AddComponent(typeof(T));
				if (!isAsset) Engine.AwakeOnly(c);
			}
			return c is T t ? t : default(T);
		}

		public Component GetComponent(Type type)
		{
			return GetComponentByType(type);
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
			{
				if (!c.isDestroyed && c is T t) list.Add(t);
			}
			return list.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>(false);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> list = new List<T>();
			CollectComponents(this, includeInactive, list);
			return list.ToArray();
		}

		private static void CollectComponents<T>(GameObject go, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !go.active) return;
			list.AddRange(go.GetComponents<T>());
			foreach (Transform child in go.transform.children.ToArray()) CollectComponents(child.gameObject, includeInactive, list);
		}

		/// <summary>Calls the method of that name on every component of this object, as Unity's messages do.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			// A message that no component has a method for is ignored here; Unity's SendMessage by
			// default logs an error when there is no receiver.
			foreach (Component c in components.ToArray())
			{
				if (!c.isDestroyed) Engine.Message(c, methodName, value);
			}
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject root in Engine.roots.ToArray())
			{
				if (!root.activeInHierarchy) continue;
				GameObject found = FindActive(root, name);
				if (found != null) return found;
			}
			return null;
		}

		private static GameObject FindActive(GameObject go, string name)
		{
			if (!go.active) return null;
			// Only the object's own name is compared in this stub; Unity's GameObject.Find also
			// takes a "/"-separated path.
			if (go.name == name) return go;
			foreach (Transform child in go.transform.children)
			{
				GameObject found = FindActive(child.gameObject, name);
				if (found != null) return found;
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal bool awoken;
		internal bool started;
		internal bool enableCalled;

		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public override string name
		{
			get { return gameObject != null ? gameObject.name : base.name; }
			set { if (gameObject != null) gameObject.name = value; else base.name = value; }
		}

		public string tag
		{
			get { return gameObject.tag; }
			set { gameObject.tag = value; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return gameObject.GetComponent(type);
		}

		public T[] GetComponents<T>()
		{
			return gameObject.GetComponents<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return gameObject.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return gameObject.GetComponentsInChildren<T>(includeInactive);
		}

		public void SendMessage(string methodName, object value = null)
		{
			gameObject.SendMessage(methodName, value);
		}
	}

	public class Behaviour : Component
	{
		private bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (gameObject == null || !gameObject.activeInHierarchy || !awoken) return;
				if (value) Engine.Enable(this);
				else Engine.Disable(this);
			}
		}

		public bool isActiveAndEnabled
		{
			get { return isEnabled && gameObject != null && gameObject.activeInHierarchy; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine co = new Coroutine(this, routine);
			Engine.coroutines.Add(co);
			co.Step();
			return co;
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null) routine.done = true;
		}

		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, at = Time.time + time });
		}
	}

	public sealed class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		private Transform parentTransform;

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Vector3 localEulerAngles { get; set; }

		public Vector3 eulerAngles
		{
			// Euler angles are added axis by axis in this stub, while Unity composes rotations.
			// The two agree only when parent and child turn about a single shared axis.
			get { return parentTransform == null ? localEulerAngles : parentTransform.eulerAngles + localEulerAngles; }
			set { localEulerAngles = parentTransform == null ? value : value - parentTransform.eulerAngles; }
		}

		/// <summary>World position: rotation is left out, positions and scales are composed.</summary>
		public Vector3 position
		{
			get
			{
				if (parentTransform == null) return localPosition;
				return parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition);
			}
			set
			{
				if (parentTransform == null) { localPosition = value; return; }
				Vector3 s = parentTransform.lossyScale;
				Vector3 d = value - parentTransform.position;
				localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
			}
		}

		public Vector3 lossyScale
		{
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value); }
		}

		public void SetParent(Transform value, bool worldPositionStays = false)
		{
			if (value == parentTransform) return;
			bool wasActive = gameObject.activeInHierarchy;
			if (parentTransform != null) parentTransform.children.Remove(this);
			else Engine.roots.Remove(gameObject);
			// worldPositionStays is ignored in this stub and the local values are kept. Unity's
			// parent setter and SetParent(Transform) keep the world position by default.
			parentTransform = value;
			if (value != null) value.children.Add(this);
			else if (!gameObject.isAsset) Engine.roots.Add(gameObject);
			bool isActive = gameObject.activeInHierarchy;
			if (!wasActive && isActive) Engine.Activate(gameObject);
			else if (wasActive && !isActive) Engine.Deactivate(gameObject);
		}

		public Transform root
		{
			get { return parentTransform == null ? this : parentTransform.root; }
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		/// <summary>
		/// Finds a child by name or by a path such as "a/b/c" (inactive children too). Under a
		/// blank object a missing child is made as a blank child of that name.
		/// </summary>
		public Transform Find(string path)
		{
			Transform current = this;
			foreach (string part in path.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in current.children)
				{
					if (child.name == part && !child.gameObject.isDestroyed) { next = child; break; }
				}
				if (next == null)
				{
					if (!current.gameObject.blank) return null;
					GameObject made = new GameObject(part, current.gameObject.isAsset) { blank = true };
					made.transform.SetParent(current);
					next = made.transform;
				}
				current = next;
			}
			return current;
		}

		public void Rotate(float x, float y, float z)
		{
			localEulerAngles = localEulerAngles + new Vector3(x, y, z);
		}

		public void Rotate(Vector3 euler)
		{
			Rotate(euler.x, euler.y, euler.z);
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}
	}
}
