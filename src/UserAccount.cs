/// <summary>
/// The player's account on the game server, saved under Pref_Key.UserAccount.
/// </summary>
public class UserAccount {
	static UserAccount _instance;
	public string UID;
	public string UName;

	public static UserAccount Instance {
		get {
			if (_instance == null) {
				_instance = new UserAccount ();
				string[] saved = GameRunningData.Load<string[]> (Pref_Key.UserAccount.ToString ());
				if (saved != null) {
					_instance.UID = saved [0];
					_instance.UName = saved [1];
				}
			}
			return _instance;
		}
	}

	public void Save () {
		GameRunningData.Save (Pref_Key.UserAccount.ToString (), new[] { UID, UName });
	}
}
