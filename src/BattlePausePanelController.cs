/// <summary>
/// The pause window; its resume button calls BattleUIController.TogglePause.
/// </summary>
public class BattlePausePanelController : BaseWin {
	public void Resume () {
		BattleUIController.Instance.TogglePause ();
	}
}
