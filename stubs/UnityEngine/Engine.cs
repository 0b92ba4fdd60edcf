// Stand-in for the Unity engine (UnityEngine): the host side (Engine: frames, prefabs, keys) and Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale { get; set; } = 1;
		public static float realtimeSinceStartup { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
	}

	// What Unity's player does: the host drives frames and sets up what scenes and prefabs would hold.
	public static class Engine
	{
		internal class Pending { public MonoBehaviour owner; public string method; public double time; public int frame; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Pending> invokes = new List<Pending>();
		internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static double clock, realClock; // scaled and real seconds, kept in double against drift
		internal static int frame;

		// Set by Application.Quit.
		public static bool Quit { get; internal set; }
		// The scene the last finished LoadSceneAsync activated.
		public static string ActiveScene { get; internal set; }
		// Keeps scene loads at progress 0, to try a stalled load.
		public static bool StallSceneLoads { get; set; }
		public static int FrameCount => frame;

		// One frame: Time advances, then Starts, Updates, due coroutines, due Invokes.
		public static void Step(float seconds)
		{
			frame++;
			realClock += seconds;
			Time.realtimeSinceStartup = (float)realClock;
			Time.unscaledDeltaTime = seconds;
			Time.deltaTime = seconds * Time.timeScale;
			clock += Time.deltaTime;
			Time.time = (float)clock;
			foreach (var op in loads.ToArray()) op.Tick();
			behaviours.RemoveAll(b => b.IsDestroyed);
			objects.RemoveAll(o => o.destroyed);
			var snap = behaviours.ToArray();
			foreach (var b in snap)
				if (b.onEnabled && !b.started && b.gameObject.Live) { b.started = true; Call(b, "Start"); }
			foreach (var b in snap)
				if (b.onEnabled && b.started && b.gameObject.Live) Call(b, "Update");
			foreach (var co in coroutines.ToArray())
				if (!co.done && co.Ready) co.MoveNext();
			foreach (var p in invokes.ToArray())
			{
				if (p.frame > frame || p.time > clock) continue;
				invokes.Remove(p);
				if (p.owner) Call(p.owner, p.method);
			}
		}

		// Steps frames of the given length until that much real time has passed.
		public static void Run(float seconds, float frameSeconds = 1f / 30)
		{
			double left = seconds;
			while (left > 1e-6) { float s = (float)Math.Min(frameSeconds, left); Step(s); left -= s; }
		}

		// Forgets every object, coroutine, invoke, prefab, loaded resource, saved pref and key; Time back to 0.
		public static void Reset()
		{
			foreach (var go in objects) go.destroyed = true;
			foreach (var b in behaviours) b.destroyed = true;
			objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); loads.Clear();
			prefabs.Clear(); keys.Clear(); Resources.cache.Clear(); PlayerPrefs.values.Clear();
			clock = realClock = 0; frame = 0;
			Time.deltaTime = Time.time = Time.realtimeSinceStartup = Time.unscaledDeltaTime = 0;
			Time.timeScale = 1;
			Quit = false; ActiveScene = null; StallSceneLoads = false;
			Random.Reset();
		}

		// Resources.Load<GameObject>(path) returns this prefab; as an asset it gets no lifecycle calls.
		public static void RegisterPrefab(string path, GameObject prefab)
		{
			MakeAsset(prefab);
			prefabs[path] = prefab;
		}

		internal static void MakeAsset(GameObject go)
		{
			go.asset = true;
			foreach (var b in go.GetComponentsInChildren<MonoBehaviour>(true)) { b.StopAllCoroutines(); b.onEnabled = false; }
		}

		public static void SetKey(KeyCode key, bool down) { if (down) keys.Add(key); else keys.Remove(key); }

		// Sends OnApplicationPause(paused) to every active behaviour.
		public static void ApplicationPause(bool paused)
		{
			foreach (var b in behaviours.ToArray()) if (b.onEnabled && b.gameObject.Live) Call(b, "OnApplicationPause", paused);
		}

		internal static void RefreshTree(Transform t)
		{
			var gos = new List<GameObject>();
			GameObject.Tree(t, gos);
			foreach (var go in gos) foreach (var c in go.components.ToArray()) (c as MonoBehaviour)?.Refresh();
		}

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		// The first method of that name (any visibility, at most one parameter) from the most derived type up.
		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var found)) return found;
			for (var t = type; t != null && found == null; t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
			return methods[(type, name)] = found;
		}

		// Calls a message on a behaviour; one returning IEnumerator runs as a coroutine. Exceptions reach the host.
		internal static object Call(object target, string name, object arg = null)
		{
			var m = FindMethod(target.GetType(), name);
			if (m == null) return null;
			object r = m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
			if (r is IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
			return r;
		}
	}
}
