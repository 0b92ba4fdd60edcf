using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Sends the game server's requests; each answer comes on a later frame, after a REQUEST_FINISH broadcast.
/// </summary>
public class ServerLogic : MonoBehaviour {
	static ServerLogic _instance;
	/// <summary>The server's answer to the last successful score update.</summary>
	public string serviceUpdateRankData;

	public static ServerLogic Instance {
		get {
			if (_instance == null)
				_instance = new GameObject ("ServerLogic").AddComponent<ServerLogic> ();
			return _instance;
		}
	}

	public void Regist (string name, Action<string> onSuccess, Action<string> onFail) {
		string answer;
		StartCoroutine (Answer (GameServer.Regist (name, out answer), answer, onSuccess, onFail));
	}

	public void UpdateRankInfo (RankBean bean, Action<string> onSuccess, Action<string> onFail) {
		string answer;
		StartCoroutine (Answer (GameServer.UpdateRank (bean._uid, bean._score, out answer), answer, onSuccess, onFail));
	}

	public void GetRankSeasonInfo (string uid, Action<string> onSuccess, Action<string> onFail) {
		string answer;
		StartCoroutine (Answer (GameServer.GetSeason (uid, out answer), answer, onSuccess, onFail));
	}

	IEnumerator Answer (bool success, string answer, Action<string> onSuccess, Action<string> onFail) {
		yield return null;
		Broadcast.BroadcastMsg.Instance.Broadcast (MSG_HUD.REQUEST_FINISH.ToString ());
		(success ? onSuccess : onFail) (answer);
	}
}
