using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens and closes the windows: each HudType's prefab "Hud/&lt;type&gt;" is borrowed once under the UI
/// root and reused while it lives.
/// </summary>
public class HudManager {
	static HudManager _instance;
	GameObject _uiRoot;
	/// <summary>Inactive: a window is borrowed under it, so its contents are enabled only once it is known as open.</summary>
	GameObject _borrowing;
	Dictionary<HudType, HudBase> _huds = new Dictionary<HudType, HudBase> ();

	public static HudManager Instance {
		get {
			if (_instance == null)
				_instance = new HudManager ();
			return _instance;
		}
	}

	public HudBase OpenHud (HudType type, bool hide = true, HudType lastHud = HudType.None, bool addLink = false) {
		HudData data = HudDataManager.Instance.HudLevlData [type];
		if (hide) {
			foreach (HudType other in new List<HudType> (_huds.Keys)) {
				if (other != type && GetOpenHud (other) != null && HudDataManager.Instance.HudLevlData [other].LevelType == data.LevelType)
					CloseHud (other);
			}
		}
		HudBase hud;
		if (!_huds.TryGetValue (type, out hud) || hud == null) {
			if (_uiRoot == null) {
				_uiRoot = new GameObject ("UIRoot");
				_borrowing = new GameObject ("Borrowing");
				_borrowing.SetActive (false);
			}
			GameObject go = PoolManager.Instance.BorrowResource ("Hud/" + type, _borrowing.transform);
			hud = go.GetComponent<HudBase> ();
			_huds [type] = hud;
			_uiRoot.transform.AttachChild (go.transform);
		}
		hud.Init (type);
		hud.LastHud = lastHud;
		hud.AddLink = addLink;
		hud.Open (data.PlayAnim);
		return hud;
	}

	public HudBase GetOpenHud (HudType type) {
		HudBase hud;
		if (_huds.TryGetValue (type, out hud) && hud != null && hud.gameObject.activeSelf)
			return hud;
		return null;
	}

	public void CloseHud (HudType type) {
		HudBase hud = GetOpenHud (type);
		if (hud == null)
			return;
		hud.Close ();
		if (hud.AddLink && hud.LastHud != HudType.None)
			OpenHud (hud.LastHud, false);
	}
}
