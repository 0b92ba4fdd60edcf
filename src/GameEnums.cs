// The game's enums and constant holders.

public enum Pref_Key {
	/// <summary>
	/// Each member's name, through ToString, is a PlayerPrefs key, some with a type, level id or
	/// date appended, so renaming one orphans the values saved under it.
	/// </summary>
	GameRunningData,
	Fighting,
	Player_Experience,
	Player_Level,
	TJLCoolDownTime,
	TJLCount,
	HardLevelCount,
	HasVIP,
	GoldLevel_Record,
	SeasonEndTime,
	EndlessScore,
	EndlessLevel,
	WarZone,
	UserAccount,
	LevelCountDaily,
	SignInDay,
}

public enum Item_Type {
	Gold,
	Gem,
	Experience,
	WeaponFragment,
	CharacterFragment,
	Character,
	Weapon,
	Fighting,
	Upgrade,
	Lottery,
	EndlessGold,
}

public enum SceneName {
	Level,
	Battle,
}

public enum HERO_QUALITY {
	/// <summary>
	/// Starts at 1: HeroControler compares the cast int with the hero table's Quality, so values
	/// must follow the data.
	/// </summary>
	white = 1,
	green,
	blue,
	purple,
	legend,
}

public enum PlayerNameDataType {
	First = 1,
	Second,
}

public static class EntranceTraningType {
	/// <summary>Training type of the endless mode, as Util.GetTJLType counts types.</summary>
	public const int Endless = 9;
}

public static class GlobalEnum {
	public static class LevelType {
		public const int NB_STREET = 4;
	}

	public enum EndlessLoadingType {
		Normal,
	}
}

namespace Game {
	public enum LevelType {
		Normal = 1,
		Gold = 2,
		HardSurvival = 3,
	}
}

namespace ZombieWar {
	public enum ZombieAttackMode {
		Idle,
		Attacking,
	}
}

public enum HeroState {
	/// <summary>
	/// Hero.ChangeState uses the int value as the state id (DaoSkill instead gets 2020), so
	/// reordering members changes the ids.
	/// </summary>
	Idle,
	Appearing,
	Moving,
	AutoAttack,
	MeleeAttack,
	Rolling,
	KnockBacking,
	Breaking,
	DaoSkill,
	Dying,
}

public enum MSG_HUD {
	REFRESH_FIGHTING,
	REFRESH_CAMERA,
	ADD_COMBO,
	ENDLESS_MSG_CHANGELEVEL,
	REQUEST_FINISH,
	LEVEL_UPGRADE,
	REFRESH_RANK_TAB_PROMPT,
	SHOW_GO,
	BATTLE_COMPLETE,
	GUIDE_OVER,
	GUIDE_LEVELSTART_OVER,
	GUIDE_SKIP,
}

public enum HudType {
	/// <summary>
	/// Names form the prefab path Hud/&lt;name&gt; that HudManager loads, so each must match a
	/// resource; None means there is no window to return to.
	/// </summary>
	None,
	PanelTJLQuest,
	PanelQuest,
	PanelLoading,
	PanelSimpleDialog,
	PausePanel,
	LoadingMask,
	PanelWeaponInherit,
	PanelTouSu,
	PanelExit,
	PanelDailyAwards,
	PanelSetting,
	Level_PanelMain,
	PanelGuide,
	PanelDialog,
	GiftFirst,
	GiftWeapon,
	GiftFuHuoFirst,
	PanelBattleStats,
	PanelHero,
	GiftHero,
	PanelWeapon,
	PanelMedal,
	PanelMap,
	PanelGift,
	PanelGetWeapon,
	PanelEndlessShop,
	PanelGetHero,
	GiftDailyFree,
	PanelTJL,
	PanelShop,
	PanelChangeHero,
	PanelMailInfo,
	GiftFuHuo,
	PanelWeaponSelect,
	PanelChangeWeapon,
	PanelWeaponInfo,
	PanelSlot,
	PanelTeam,
	PanelHeroInfo,
	PanelActive,
	PanelBig_Wheel,
	PanelMail,
	PanelSlotResult,
	PanelUserInfo,
	BattleOverUpgrade,
	GiftVipBox,
	PanelSlotShow,
	PanelEndLess,
	PanelAchievement,
	PanelEndlessQuest,
}

public enum HudLevelType {
	/// <summary>
	/// HudManager, when opening with hide, closes the open windows on the new window's layer.
	/// </summary>
	UI,
	DialogUI,
}

public enum HudDestroyType {
	Destroy,
	Hide,
}
