using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sound effects from a pool of loaded clips, and the one music track.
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
	public bool musicPaused;

	public static AudioManager Instance {
		get {
			if (_instance == null)
				_instance = new AudioManager ();
			return _instance;
		}
	}

	public static void PlaySound (string path, float delay = 0, float volume = 1) {
		if (string.IsNullOrEmpty (path) || MuteFlag)
			return;
		InitSound (path);
	}

	public static void InitSound (string path) {
		if (!AudioClipPool.ContainsKey (path))
			AudioClipPool [path] = Resources.Load<AudioClip> (path);
	}

	public void PlayMusic (string path, float volume) {
		currMusicPath = path;
		musicPaused = false;
	}

	public void PauseMusic (bool pause) {
		musicPaused = pause;
	}
}
