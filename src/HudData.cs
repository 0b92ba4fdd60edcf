/// <summary>
/// A window type's entry in HudDataManager: its layer, whether it plays its open tweens, its draw
/// order, and whether it stays loaded.
/// </summary>
public class HudData {
	public HudLevelType LevelType;
	public bool PlayAnim;
	public int Level;
	public bool KeepLoaded;

	public HudData (HudLevelType levelType, bool playAnim, int level, bool keepLoaded) {
		LevelType = levelType;
		PlayAnim = playAnim;
		Level = level;
		KeepLoaded = keepLoaded;
	}
}
