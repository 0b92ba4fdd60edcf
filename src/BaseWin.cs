using UnityEngine;

/// <summary>
/// Base of every window's script; its HudBase is set when HudManager opens the window.
/// </summary>
public class BaseWin : MonoBehaviour {
	public HudBase HudBase;

	public virtual void Init () {
	}

	public virtual void OnEnable () {
		AddListener ();
	}

	public virtual void OnDisable () {
		RemoveListener ();
	}

	public virtual void AddListener () {
	}

	public virtual void RemoveListener () {
	}

	public virtual void CloseOwn () {
		if (HudBase != null)
			HudManager.Instance.CloseHud (HudBase.HudType);
	}
}
