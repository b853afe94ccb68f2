// Stand-in for the Unity engine's player loop and scene loading (Engine is not Unity API: it is
// what the host calls to run a frame and to register the scenes it builds in code), with Time and
// Application as the scripts see them.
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
			public float time_left;
		}

		internal static List<GameObject> roots = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static bool building;
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static string pending_scene;
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		/// <summary>The scene loaded last.</summary>
		public static string SceneName { get; private set; }

		/// <summary>The active root objects, in scene order.</summary>
		public static GameObject[] Roots { get { return roots.FindAll(r => r.activeSelf).ToArray(); } }

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>Destroys every object and forgets the scenes, timers and time scale.</summary>
		public static void Reset()
		{
			foreach (var root in roots.ToArray()) DestroyTree(root, true);
			roots.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); scenes.Clear();
			pending_scene = null; SceneName = null; building = false;
			Time.timeScale = 1; Time.deltaTime = 0;
		}

		/// <summary>Destroys the roots not kept by DontDestroyOnLoad, builds the scene, then sends
		/// Awake and OnEnable to what it made, as a scene load does.</summary>
		public static void LoadScene(string name)
		{
			foreach (var root in roots.ToArray())
				if (!root.kept) DestroyTree(root, true);
			SceneName = name;
			building = true;
			try { scenes[name](); }
			finally { building = false; }
			foreach (var root in roots.ToArray())
				if (root.activeInHierarchy) Activated(root);
		}

		internal static void LoadSceneAsync(string name) { pending_scene = name; }

		/// <summary>Runs one frame that took the given real time: Start, Update, coroutines,
		/// then Invoke timers. A scene asked for asynchronously loads first.</summary>
		public static void Frame(float real_seconds)
		{
			if (pending_scene != null)
			{
				var name = pending_scene;
				pending_scene = null;
				LoadScene(name);
			}
			Time.deltaTime = real_seconds * Time.timeScale;

			var list = behaviours.ToArray();
			foreach (var b in list)
			{
				if (b.started || !b.isActiveAndEnabled) continue;
				b.started = true;
				Send(b, "Start");
			}
			foreach (var b in list)
				if (b.started && b.isActiveAndEnabled) Send(b, "Update");

			foreach (var c in coroutines.ToArray())
			{
				if (!coroutines.Contains(c)) continue;
				if (c.routine.Current is WaitForSeconds wait && (wait.time_left -= Time.deltaTime) > 0) continue;
				Step(c);
			}

			foreach (var i in invokes.ToArray())
			{
				if ((i.time_left -= Time.deltaTime) > 0) continue;
				invokes.Remove(i);
				if (!i.owner.destroyed) Send(i.owner, i.method);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			if (!c.routine.MoveNext()) coroutines.Remove(c);
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + "." + name;
			if (methods.TryGetValue(key, out var found)) return found;
			for (var t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			return methods[key] = found;
		}

		internal static void Send(MonoBehaviour b, string message)
		{
			var m = FindMethod(b.GetType(), message);
			if (m == null) return;
			try { m.Invoke(b, null); }
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
		}

		internal static void Enable(MonoBehaviour b)
		{
			if (b.live || !b.enabled_state || b.destroyed) return;
			if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
			if (b.destroyed || !b.gameObject.activeInHierarchy) return;
			b.live = true;
			Send(b, "OnEnable");
		}

		internal static void Disable(MonoBehaviour b)
		{
			if (!b.live) return;
			b.live = false;
			coroutines.RemoveAll(c => ReferenceEquals(c.owner, b));
			Send(b, "OnDisable");
		}

		internal static void Activated(GameObject go)
		{
			foreach (var c in go.components.ToArray())
				if (c is MonoBehaviour b && go.activeInHierarchy) Enable(b);
			foreach (var child in go.transform.children.ToArray())
				if (child.gameObject.activeInHierarchy) Activated(child.gameObject);
		}

		internal static void Deactivated(GameObject go)
		{
			foreach (var c in go.components.ToArray())
				if (c is MonoBehaviour b) Disable(b);
			foreach (var child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) Deactivated(child.gameObject);
		}

		internal static void DestroyTree(GameObject go, bool detach)
		{
			if (go.destroyed) return;
			foreach (var child in go.transform.children.ToArray()) DestroyTree(child.gameObject, false);
			if (detach)
			{
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				else roots.Remove(go);
			}
			foreach (var c in go.components) Forget(c);
			go.destroyed = true;
		}

		internal static void Forget(Component c)
		{
			c.destroyed = true;
			if (c is MonoBehaviour b)
			{
				if (b.awoken) Send(b, "OnDestroy");
				behaviours.Remove(b);
				coroutines.RemoveAll(r => ReferenceEquals(r.owner, b));
				invokes.RemoveAll(i => ReferenceEquals(i.owner, b));
			}
		}
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime;
	}

	public static class Application
	{
		public static void LoadLevel(string name) { Engine.LoadScene(name); }

		public static void LoadLevelAsync(string name) { Engine.LoadSceneAsync(name); }

		// There is no browser or mail program here: the address is printed.
		public static void OpenURL(string url) { Debug.Log("Open URL: " + url); }
	}
}
