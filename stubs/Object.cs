// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour, ScriptableObject): no engine runs here, so these hold the objects,
// clone them and hand their messages to Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string object_name = "";

		public virtual string name { get { return object_name; } set { object_name = value; } }

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool a_null = ReferenceEquals(a, null) || a.destroyed;
			bool b_null = ReferenceEquals(b, null) || b.destroyed;
			if (a_null || b_null) return a_null && b_null;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return o != null; }

		public override string ToString() { return name; }

		// Marks an asset changed for the editor to save; there is no editor here.
		public void SetDirty() { }

		public static T Instantiate<T>(T original) where T : Object
		{
			if (original is GameObject go) return (T)(Object)Clone(go, null);
			// Only GameObjects and Components can be cloned here: any other Object, such as a
			// ScriptableObject, which Unity's Instantiate can copy, leaves component null and
			// fails on the next line.
			var component = original as Component;
			var map = new Dictionary<Object, Object>();
			Clone(component.gameObject, map);
			return (T)map[component];
		}

		/// <summary>
		/// Destruction happens at once, including the OnDestroy message, unlike Unity's Destroy,
		/// which waits until after the current Update loop and leaves the object non-null until
		/// then.
		/// </summary>
		public static void Destroy(Object obj) { DestroyImmediate(obj); }

		public static void DestroyImmediate(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject go) Engine.DestroyTree(go, true);
			else if (obj is Component c) { c.gameObject.components.Remove(c); Engine.Forget(c); }
			else obj.destroyed = true;
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			var go = obj as GameObject ?? (obj as Component).gameObject;
			// Marks the root of the hierarchy even when obj is a child, unlike Unity, which only
			// warns and keeps nothing when the object is not a root.
			go.transform.root.gameObject.kept = true;
		}

		static GameObject Clone(GameObject original, Dictionary<Object, Object> map)
		{
			map = map ?? new Dictionary<Object, Object>();
			bool was_building = Engine.building;
			Engine.building = true;
			var clone = CloneTree(original, null, map);
			foreach (var pair in map)
			{
				if (pair.Key is Behaviour b) ((Behaviour)pair.Value).enabled_state = b.enabled_state;
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			}
			Engine.building = was_building;
			clone.name = original.name + "(Clone)";
			if (!Engine.building && clone.activeInHierarchy) Engine.Activated(clone);
			return clone;
		}

		static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(original.name);
			go.active_self = original.active_self;
			map[original] = go;
			map[original.transform] = go.transform;
			go.transform.SetParent(parent, false);
			go.transform.localPosition = original.transform.localPosition;
			go.transform.localRotation = original.transform.localRotation;
			foreach (var c in original.components)
			{
				if (c is Transform) continue;
				map[c] = go.AddComponent(c.GetType());
			}
			for (int i = 0; i < original.transform.childCount; i++)
				CloneTree(original.transform.GetChild(i).gameObject, go.transform, map);
			return go;
		}

		// Copies the fields Unity serializes (public or [SerializeField]); references into the
		// cloned hierarchy are pointed at the clones, anything else (assets, prefabs) is shared.
		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			for (var t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly) continue;
					f.SetValue(to, MapValue(f.GetValue(from), map));
				}
			}
		}

		static object MapValue(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
			if (value is Array array)
			{
				var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(MapValue(array.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (var item in list) copy.Add(MapValue(item, map));
				return copy;
			}
			// An instance of a plain class is returned as it stands, so the clone and the original
			// share it, unlike Unity's Instantiate, which gives the clone its own copy of a
			// serializable class field.
			return value;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool active_self = true;
		internal bool kept;
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Engine.roots.Add(this);
		}

		public bool activeSelf { get { return active_self; } }

		public bool activeInHierarchy
		{
			get { return active_self && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (value == active_self) return;
			bool was = activeInHierarchy;
			active_self = value;
			if (!was && activeInHierarchy) Engine.Activated(this);
			if (was && !activeInHierarchy) Engine.Deactivated(this);
		}

		void Attach(Component c)
		{
			c.game_object = this;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (c is MonoBehaviour b)
			{
				Engine.behaviours.Add(b);
				if (!Engine.building && activeInHierarchy) Engine.Enable(b);
			}
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (var c in components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public static GameObject Find(string name)
		{
			foreach (var root in Engine.roots.ToArray())
			{
				var found = Find(root, name);
				if (found != null) return found;
			}
			return null;
		}

		static GameObject Find(GameObject go, string name)
		{
			if (!go.activeSelf) return null;
			if (go.name == name) return go;
			foreach (var child in go.transform.children)
			{
				var found = Find(child.gameObject, name);
				if (found != null) return found;
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject game_object;

		public GameObject gameObject { get { return game_object; } }
		public Transform transform { get { return game_object.transform; } }
		public override string name { get { return game_object.name; } set { game_object.name = value; } }

		public T GetComponent<T>() { return game_object.GetComponent<T>(); }

		public T GetComponentInParent<T>()
		{
			for (var t = transform; t != null; t = t.parent)
			{
				var c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}
	}

	public class Behaviour : Component
	{
		internal bool enabled_state = true;

		public bool enabled
		{
			get { return enabled_state; }
			set
			{
				if (value == enabled_state) return;
				enabled_state = value;
				if (this is MonoBehaviour b && gameObject.activeInHierarchy)
				{
					if (value) Engine.Enable(b);
					else Engine.Disable(b);
				}
			}
		}

		public bool isActiveAndEnabled { get { return enabled_state && !destroyed && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, live;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine((IEnumerator)Engine.FindMethod(GetType(), methodName).Invoke(this, null));
		}

		public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, time_left = time }); }

		public static void print(object message) { Debug.Log(message); }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

		/// <summary>
		/// Sends no Awake or OnEnable to the new object, unlike Unity, which calls them on a
		/// ScriptableObject when it is created.
		/// </summary>
		public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
	}

	public sealed class WaitForSeconds
	{
		internal float time_left;

		public WaitForSeconds(float seconds) { time_left = seconds; }
	}
}
