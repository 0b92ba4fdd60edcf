// Stand-in for the Unity engine (UnityEngine): assets, Resources, scenes, PlayerPrefs, Input, Debug, Application and small components.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public TextAsset() { }
		public TextAsset(string text) { this.text = text; }
		public string text { get; }
	}

	public class Sprite : Object { }
	public class AudioClip : Object { }

	public static class Resources
	{
		internal static readonly Dictionary<(Type, string), Object> cache = new Dictionary<(Type, string), Object>();

		// TextAsset: Resources/<path>.csv|.txt in the output folder, else null. GameObject: the registered
		// prefab, else a blank placeholder named after the path's last part (missing art). Other assets: a blank placeholder. Cached per path.
		public static T Load<T>(string path) where T : Object
		{
			if (cache.TryGetValue((typeof(T), path), out var hit)) return (T)hit;
			Object o;
			if (typeof(T) == typeof(TextAsset))
			{
				string file = null;
				// Only .csv and .txt files are found here, while Unity also loads text assets from
				// other extensions such as .json, .xml and .bytes.
				foreach (var ext in new[] { ".csv", ".txt" })
				{
					var f = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
					if (File.Exists(f)) { file = f; break; }
				}
				if (file == null) return null;
				o = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
			}
			else if (typeof(T) == typeof(GameObject))
			{
				// A missing prefab gives a blank GameObject here, and other missing assets a blank
				// instance, where Unity's Resources.Load gives null.
				if (!Engine.prefabs.TryGetValue(path, out var go))
				{
					go = new GameObject(Path.GetFileName(path));
					Engine.MakeAsset(go);
				}
				o = go;
			}
			else
			{
				o = (Object)Activator.CreateInstance(typeof(T), true);
				o.name = Path.GetFileName(path);
			}
			cache[(typeof(T), path)] = o;
			return (T)o;
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		internal string scene;
		int ticks;
		public float progress { get; private set; }
		public bool isDone { get; private set; }
		public bool allowSceneActivation { get; set; } = true;

		// Each frame +0.1 up to 0.9; then done once activation is allowed.
		internal void Tick()
		{
			if (Engine.StallSceneLoads) return;
			if (ticks < 9) { progress = ++ticks / 10f; return; }
			if (!allowSceneActivation) return;
			isDone = true;
			progress = 1;
			Engine.ActiveScene = scene;
			Engine.loads.Remove(this);
		}
	}

	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
		public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
		public static void SetInt(string key, int value) => values[key] = value;
		public static void SetFloat(string key, float value) => values[key] = value;
		public static void SetString(string key, string value) => values[key] = value;
		public static bool HasKey(string key) => values.ContainsKey(key);
		public static void DeleteKey(string key) => values.Remove(key);
		public static void DeleteAll() => values.Clear();
		/// <summary>
		/// Does nothing: values live only in memory for this run, whereas Unity writes them to
		/// disk.
		/// </summary>
		public static void Save() { }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
	}

	public static class Input
	{
		public static bool GetKey(KeyCode key) => Engine.keys.Contains(key);
	}

	public static class Application
	{
		/// <summary>
		/// Only sets a flag, where Unity closes a built player.
		/// </summary>
		public static void Quit() => Engine.Quit = true;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
		public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
	}

	public class Camera : Behaviour { }
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		bool paused;
		public bool isPlaying { get; private set; }
		// What the source was asked to play: each clip with its volume and the real time it starts.
		public readonly List<(AudioClip clip, float volume, float time)> plays = new List<(AudioClip, float, float)>();
		public void Play() => PlayDelayed(0);
		/// <summary>
		/// Records the request instead of playing sound, so isPlaying stays true until Stop or
		/// Pause rather than ending with the clip as in Unity.
		/// </summary>
		public void PlayDelayed(float delay) { isPlaying = true; paused = false; plays.Add((clip, volume, Time.realtimeSinceStartup + delay)); }
		public void Stop() { isPlaying = false; paused = false; }
		public void Pause() { if (isPlaying) { isPlaying = false; paused = true; } }
		public void UnPause() { if (paused) { isPlaying = true; paused = false; } }
	}

	public class Animator : Behaviour
	{
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		// The state the last Play asked for.
		public string CurrentState { get; private set; }
		public void Play(string stateName) => CurrentState = stateName;
		public void SetBool(string name, bool value) => bools[name] = value;
		public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
		internal override Component CloneFor(GameObject go)
		{
			var a = (Animator)base.CloneFor(go);
			a.bools = new Dictionary<string, bool>(bools);
			return a;
		}
	}

	public class Collider2D : Behaviour { }
	public class BoxCollider2D : Collider2D { public Vector2 size = Vector2.one; }
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// Scenes are not written: the operation only reports progress and records the scene name.
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			var op = new AsyncOperation { scene = sceneName };
			Engine.loads.Add(op);
			return op;
		}
	}
}

namespace UnityEngine.Rendering
{
	// Only here so that `using UnityEngine.Rendering;` compiles.
	public enum ShadowCastingMode { Off, On }
}
