using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// A window that talks to the game server: the player must have an account first.
/// </summary>
public class ServerBaseWin : BaseWin {
	public override void OnEnable () {
		base.OnEnable ();
		InitUserData ();
	}

	/// <summary>
	/// True once the player has an account; else registers them under a random name from PlayerNames
	/// (first + second), showing the connect-fail dialog when the server refuses.
	/// </summary>
	public virtual bool InitUserData () {
		if (!string.IsNullOrEmpty (UserAccount.Instance.UID))
			return true;
		List<string>[] names = { new List<string> (), new List<string> () };
		foreach (PlayerNameData n in DataManager.PlayerNames.Objects)
			names [n.Type - 1].Add (n.Name);
		string name = names [0] [Random.Range (0, names [0].Count)] + names [1] [Random.Range (0, names [1].Count)];
		ServerLogic.Instance.Regist (name, delegate (string json) {
			UserAccount.Instance.UID = (string)JsonMapper.ToObject (json) ["uid"];
			UserAccount.Instance.UName = name;
			UserAccount.Instance.Save ();
			RegistSuccess ();
		}, delegate {
			(HudManager.Instance.OpenHud (HudType.PanelDialog).BaseWin as DialogUIControl).ShowConnectFail (GlobalText.ConnectFail, CloseOwn);
		});
		return false;
	}

	public virtual void RegistSuccess () {
	}
}
