using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sound effects from a pool of loaded clips, and the one music track, played through AudioSources
/// on the manager's object: one source per sound effect, one for the music.
/// </summary>
public class AudioManager {
	public const string ClickFilePath = "Sound/Click";
	public const string BossFilePath = "Sound/Boss";
	public const string PlayFilePath = "Sound/Play";
	public const string GoldAddFilePath = "Sound/GoldAdd";
	public const string LevelUpFilePath = "Sound/LevelUp";
	public const string StarFilePath = "Sound/Star";
	public const string OpenFilePath = "Sound/Open";
	public const string PowerAddFilePath = "Sound/PowerAdd";
	public const string changeWeaponAmmoSound = "Sound/ChangeWeaponAmmo";

	static AudioManager _instance;

	/// <summary>While set, no sound effect plays.</summary>
	public static bool MuteFlag;
	public static Dictionary<string, AudioClip> AudioClipPool = new Dictionary<string, AudioClip> ();

	public string currMusicPath;
	GameObject _root;
	AudioSource _music;
	Dictionary<string, AudioSource> _sounds = new Dictionary<string, AudioSource> ();

	public static AudioManager Instance {
		get {
			if (_instance == null)
				_instance = new AudioManager ();
			return _instance;
		}
	}

	/// <summary>Plays the clip at path once, after delay seconds (real time), at volume.</summary>
	public static void PlaySound (string path, float delay = 0, float volume = 1) {
		if (string.IsNullOrEmpty (path) || MuteFlag)
			return;
		InitSound (path);
		AudioSource source;
		if (!Instance._sounds.TryGetValue (path, out source) || source == null) {
			source = Instance._sounds [path] = Instance.NewSource ();
			source.clip = AudioClipPool [path];
		}
		source.volume = volume;
		source.PlayDelayed (delay);
	}

	public static void InitSound (string path) {
		if (!AudioClipPool.ContainsKey (path))
			AudioClipPool [path] = Resources.Load<AudioClip> (path);
	}

	/// <summary>Plays the track at path looped at volume, in place of the last one.</summary>
	public void PlayMusic (string path, float volume) {
		currMusicPath = path;
		if (_music == null) {
			_music = NewSource ();
			_music.loop = true;
		}
		_music.clip = Resources.Load<AudioClip> (path);
		_music.volume = volume;
		_music.Play ();
	}

	public void PauseMusic (bool pause) {
		if (_music == null)
			return;
		if (pause)
			_music.Pause ();
		else
			_music.UnPause ();
	}

	AudioSource NewSource () {
		if (_root == null)
			_root = new GameObject ("AudioManager");
		return _root.AddComponent<AudioSource> ();
	}
}
