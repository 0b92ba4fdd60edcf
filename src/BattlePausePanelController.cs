/// <summary>
/// The pause window.
/// </summary>
public class BattlePausePanelController : BaseWin {
}
