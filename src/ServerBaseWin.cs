/// <summary>
/// A window that talks to the game server: the player must have an account first.
/// </summary>
public class ServerBaseWin : BaseWin {
	public override void OnEnable () {
		base.OnEnable ();
		InitUserData ();
	}

	public virtual bool InitUserData () {
		return false;
	}

	public virtual void RegistSuccess () {
	}
}
