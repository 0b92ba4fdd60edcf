// Row classes of the data tables: one public field per column that the game reads.

public class LevelData {
	/// <summary>
	/// Rows are found by the text of their first column, not by this field, so GetObject(Id) finds
	/// a row only when Id is that first column. Int columns must hold whole numbers.
	/// </summary>
	public int Id;
	/// <summary>1 normal, 2 gold (training), 3 hard; see Game.LevelType.</summary>
	public int Type;
	public int StreetId;
	public string ZoneId_Index;
	/// <summary>
	/// BattleScene.Complete checks for "Survive" and "Escape". Either one changes what ScoreLife or
	/// ScoreCombo is measured against.
	/// </summary>
	public string QuestObjectiveType;
	public string QuestObjectiveTarget;
	public float QuestObjectiveParam;
	/// <summary>
	/// Normally this is the least life fraction left for the second star: 0.5 means half of
	/// maxLife. On a Survive level it is the least number of seconds lasted instead.
	/// </summary>
	public float ScoreLife;
	/// <summary>
	/// Normally this is the least best combo for the third star. On an Escape level it is the most
	/// seconds allowed from the start.
	/// </summary>
	public int ScoreCombo;
	public int LootCount;
}

public class LevelRewardData {
	public int Id;
	/// <summary>
	/// Kept apart from Id, because lookup goes by the first column.
	/// </summary>
	public int LevelId;
	public int Gold;
	public int Experience;
	public int LootGoldAmount;
	public int LootHeroFragment;
	public int LootHeroFragmentAmount;
	public float LootHeroFragmentProbability;
	public int LootWeaponFragment;
	public int LootWeaponFragmentAmount;
	public float LootWeaponFragmentProbability;
	public int LootLotteryAmount;
	public float LootLotteryProbability;
}

public class PlayerUpgradesData {
	/// <summary>The player level.</summary>
	public int Id;
	/// <summary>Experience needed to go from this level to the next.</summary>
	public int Experience;
}

public class ZombieData {
	public int Id;
	public string Name;
	public int LifeSplit;
	public int DefenceType;
	public string PrefabPath;
	public string StartChastSoundPath;
	public string AttackSoundPath;
	public string DieSoundPath;
	public string HurtSoundPath;
	public string BulletPath;
	public string StateId;
	public int ZombieLevel;
}

public class HeroData {
	public int Id;
	/// <summary>100 is the player's hero, others are partners.</summary>
	public int Type;
	public string Name;
	public int Quality;
	public int Overall;
	public string PrefabPath;
	public string PrefabHeadPath;
	public string PrefabShopIconPath;
}

public class WeaponData {
	public int Id;
	public string Name;
	public int AttackType;
	public int AmmoCapacity;
	public int Overall;
	/// <summary>
	/// The example registers one icon prefab per weapon under this path.
	/// </summary>
	public string IconPrefab;
	public string PrefabPath;
	public string BulletPrefab;
	public string BulletLinePrefab;
	public string FirePrefabNamePath;
	public string BreakFirePrefabNamePath;
}

public class GiftData {
	public int Id;
	/// <summary>6 hero gift; 1, 4 and 5 weapon gifts.</summary>
	public int Type;
	public string Name;
	public int Gift1ExtraData;
	public int Price;
}

public class EndlessLevelData {
	public int Id;
	public string BaseLevelName;
}

public class PlayerNameData {
	public int Id;
	public int Type;
	public string Name;
}

public class GuideData {
	public int Id;
	/// <summary>
	/// BattleScene.Start passes this to Util.OpenGuide.
	/// </summary>
	public int ZoneId;
	/// <summary>
	/// In guide mode, BattleScene.Start opens the zone of the first row whose LevelStart equals the
	/// level's Id.
	/// </summary>
	public int LevelStart;
	public int LevelEnd;
	public int OnlyInBattleLevel;
	public float BattleHeroPos;
	public int LinkNextGuide;
	public string Text;
	public string DialogType;
	public string NPCName;
	public string NPCGameObject;
	public string NPC2GameObject;
	public float NPCPositionX;
	public float NPCPositionY;
	public string CopyButton;
	/// <summary>
	/// Bool columns read true only for "1" or "true".
	/// </summary>
	public bool SrcButtonTouch;
	public bool TouchScreen;
	public float TouchScreenDelayTime;
	public float StartDelayTime;
	public string SimInput;
	public float TimeScale;
	public int BattleHeroState;
	public string GuideCharacterId;
	public int GuideCameraId;
	public int ReturnBattleGuideId;
	public string MusicPath;
	public string SoundPath;
	public bool UseButtonPos;
	public float ShowArrowOffsetX;
	public float ShowArrowOffsetY;
	public float ArrowEulerAngles;
	public bool ShowFinger;
	public bool ShowArrow;
}

public class GuideCharacterData {
	public int Id;
	public bool IsHero;
	public int CharacterId;
	public int CharacterWeaponId;
	public bool Flipped;
	public float SpawnX;
	public float SpawnY;
	public string State;
	public string StateTrigger;
}

public class GuideCameraData {
	public int Id;
	public bool CF_Active;
	public string CF_RangeX;
	public bool CF_Now;
	public bool AutoNextGuide;
}

public class HudCsvData {
	/// <summary>The HudType name.</summary>
	public string Id;
	public int Level;
	public string HudLevelType;
	public bool HasMask;
	public float MaskAlpha;
	public bool MaskClose;
}

public class Preload {
	public int Id;
	public string SceneName;
	public string PrefabPath;
	public bool DestroyWhenSceneChange;
	public int MinOpenLevel;
	public int MinOpenHeroLevel;
}

public class StaticStreetData {
	public int Id;
	public int StreetId;
	public int StreetObjId;
}

public class StreetData {
	public int Id;
	public string Prefab;
}

public class LevelSpawnerData {
	public int Id;
	/// <summary>
	/// Rows come from a separate table per level, loaded through DataManager.GetLevelSpawners.
	/// </summary>
	public int ZombieId;
	public string PrefabPath;
	public string LootPrefabPath;
}

public class StateData {
	public int Id;
	public string Param1;
}

public class AchievementData {
	public int Id;
	/// <summary>Endless score that reaches this season achievement.</summary>
	public int Score;
}
