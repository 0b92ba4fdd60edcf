/// <summary>
/// The main UI's title: kept here for the title label to show.
/// </summary>
public static class GameUIControler {
	public static string Title;

	public static void SetTitle (string title) {
		Title = title;
	}
}
