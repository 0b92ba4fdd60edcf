public static class GameUIControler {
	public static void SetTitle (string title) {
	}
}
