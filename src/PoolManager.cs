using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the loaded prefabs by path and hands out live copies of them.
/// </summary>
public class PoolManager {
	public const string DianTiCengFilePath = "Prefab/UI/DianTiCeng";
	public const string RankItemFilePath = "Prefab/UI/RankItem";
	public const string HudMaskFilePath = "Prefab/UI/HudMask";
	public const string WeaponLightFilePath = "Prefab/Effect/WeaponLight";
	public const string ZombieAppearFilePath = "Prefab/Effect/ZombieAppear";
	public const string changeWeaponAmmoPrefab = "Prefab/Effect/ChangeWeaponAmmo";

	static PoolManager _instance;

	/// <summary>Prefabs preloaded for the current scene, forgotten when it changes.</summary>
	public List<GameObject> destroyPrefab = new List<GameObject> ();
	/// <summary>Prefabs preloaded for the whole run.</summary>
	public List<GameObject> dontDestroyPrefab = new List<GameObject> ();
	public Dictionary<string, GameObject> _resourcePool = new Dictionary<string, GameObject> ();

	public static PoolManager Instance {
		get {
			if (_instance == null)
				_instance = new PoolManager ();
			return _instance;
		}
	}

	/// <summary>
	/// An active copy of the prefab at path (under parent, when given), loading the prefab into the
	/// pool on first use.
	/// </summary>
	public GameObject BorrowResource (string path, Transform parent = null) {
		GameObject prefab;
		if (!_resourcePool.TryGetValue (path, out prefab) || prefab == null) {
			prefab = Resources.Load<GameObject> (path);
			_resourcePool [path] = prefab;
		}
		GameObject go = Object.Instantiate (prefab, parent);
		go.name = prefab.name;
		go.SetActive (true);
		return go;
	}

	/// <summary>Forgets the pooled prefabs that neither preload list holds.</summary>
	public void Clear () {
		foreach (string path in new List<string> (_resourcePool.Keys)) {
			if (!destroyPrefab.Contains (_resourcePool [path]) && !dontDestroyPrefab.Contains (_resourcePool [path]))
				_resourcePool.Remove (path);
		}
	}
}
