/*
 * Routes main town tab presses to windows: while enabled, the component handles MainButton's
 * static click event, casts the button id to MainButton_Type and opens the mapped HudType through
 * HudManager, which closes other open windows on that layer; ids missing from Panels are ignored.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The main town screen: while enabled, a pressed tab (MainButton) opens its panel's window. Keep
/// Panels in step with MainButton.MainButton_Type.
/// </summary>
public class MainTownManager : MonoBehaviour {
	static readonly Dictionary<MainButton.MainButton_Type, HudType> Panels = new Dictionary<MainButton.MainButton_Type, HudType> {
		{ MainButton.MainButton_Type.PanelHeroInfoControler, HudType.PanelHeroInfo },
		{ MainButton.MainButton_Type.PanelWeaponInfoControler, HudType.PanelWeaponInfo },
		{ MainButton.MainButton_Type.QuestTJLUIControler, HudType.PanelTJLQuest },
		{ MainButton.MainButton_Type.PanelShopControler, HudType.PanelShop },
		{ MainButton.MainButton_Type.PanelVipControler, HudType.GiftVipBox },
		{ MainButton.MainButton_Type.DailyAwardsUIControler, HudType.PanelDailyAwards },
		{ MainButton.MainButton_Type.MapUIControler, HudType.PanelMap },
		{ MainButton.MainButton_Type.PanelHeroWeaponChangeControler, HudType.PanelChangeWeapon },
		{ MainButton.MainButton_Type.MapTJLUIControler, HudType.PanelTJL },
		{ MainButton.MainButton_Type.GiftUIControler, HudType.PanelGift },
		{ MainButton.MainButton_Type.PanelWeaponInheritControler, HudType.PanelWeaponInherit },
		{ MainButton.MainButton_Type.PanelWeaponSelControler, HudType.PanelWeaponSelect },
	};

	void OnEnable () {
		MainButton.OnGroupButtonClick += OnGroupButtonClick;
	}

	/// <summary>
	/// The event is static, so without this unsubscribe a disabled or destroyed manager would keep
	/// its handler registered.
	/// </summary>
	void OnDisable () {
		MainButton.OnGroupButtonClick -= OnGroupButtonClick;
	}

	void OnGroupButtonClick (int group, int id) {
		HudType type;
		// The cast means a button id must equal its enum member's int value.
		if (Panels.TryGetValue ((MainButton.MainButton_Type)id, out type))
			HudManager.Instance.OpenHud (type);
	}
}
