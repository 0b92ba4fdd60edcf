public class UserAccount {
	static UserAccount _instance;
	public string UID;
	public string UName;

	public static UserAccount Instance {
		get {
			if (_instance == null)
				_instance = new UserAccount ();
			return _instance;
		}
	}
}
