/*
 * Holds the UI's fixed strings, many of them string.Format patterns with numbered slots, plus
 * lookup tables for quest and rules texts, a random tip and the combo label colours.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The texts the UI shows.
/// </summary>
public static class GlobalText {
	public const string LevelText = "{0}/{1}";
	public const string QuestScorePassLevel = "通关";
	public const string QuestScoreSurvive = "存活{0}秒";
	public const string QuestScoreLife = "生命值高于{0}";
	public const string QuestScoreEscape = "{0}秒内逃脱";
	public const string QuestScoreTime = "连击达到{0}";
	public const string UnLockTips = "通关{0}后开启";
	public const string UnLockTips2 = "等级达到{0}级后开启";
	public const string WeaponFragmentName = "武器部件";
	public const string SeasonTime = "赛季结束：{0}月{1}日{2}时{3}分（剩余{4}）";
	public const string NoSeasonTime = "暂无赛季";
	public const string warzoneFormat = "{0}{1}区";
	public const string EndLess = "无尽模式";
	public const string ConnectFail = "网络连接失败，请稍后再试";
	public const string SignInDay = "第{0}天";
	public const string TousuText1 = "如遇问题，请联系客服";
	public const string TousuText2 = "客服电话：请见游戏官网";
	public const string TousuText3 = "客服邮箱：请见游戏官网";
	public const string TousuText4 = "工作时间：9:00-18:00";
	public const string TousuText5 = "感谢您的支持";

	/// <summary>
	/// Keys name quest kinds; the entries with {0} expect one format argument.
	/// </summary>
	public static readonly Dictionary<string, string> QuestText = new Dictionary<string, string> {
		{ "Kill", "消灭{0}" },
		{ "Boss", "击败{0}" },
		{ "Survive", "存活{0}秒" },
		{ "Escape", "{0}秒内逃脱" },
		{ "Gold", "收集金币" },
		{ "Endless", "坚持到第{0}层" },
	};

	/// <summary>
	/// DialogUIControl.ShowGuiZe reads this with TryGetValue, so an unknown key leaves its label's
	/// text null.
	/// </summary>
	public static readonly Dictionary<string, string> GuiZeText = new Dictionary<string, string> {
		{ "ENDLESS", "每个赛季按无尽模式的最高得分排名，赛季结束后重置得分与层数。" },
	};

	static readonly string[] Tips = {
		"换弹时可以翻滚躲避攻击",
		"属性克制的武器能更快击破护盾",
		"连击越高，评价越好",
		"升级英雄和武器可以提升战力",
	};

	/// <summary>A random tip each time it is read.</summary>
	public static string TipsText {
		// With int arguments Random.Range excludes the upper bound, so the index stays within 0 to
		// Length - 1; with four tips each is equally likely.
		get { return Tips [Random.Range (0, Tips.Length)]; }
	}

	/// <summary>Combo label gradients for up to 20 hits, up to 60, and above.</summary>
	public static readonly Color[] ComboTopColor = {
		new Color (1, 1, 1),
		new Color (1, 0.9f, 0.3f),
		new Color (1, 0.5f, 0.2f),
	};
	/// <summary>
	/// Pairs by index with ComboTopColor, so both arrays keep the same three entries.
	/// </summary>
	public static readonly Color[] ComboBottomColor = {
		new Color (0.6f, 0.8f, 1),
		new Color (1, 0.6f, 0),
		new Color (0.9f, 0.1f, 0.1f),
	};
}
