using System;
using System.Collections.Generic;

/// <summary>
/// The gift packs on sale (gifts table) and their windows.
/// </summary>
public class GiftControler {
	static GiftControler _instance;

	public static GiftControler Instance {
		get {
			if (_instance == null)
				_instance = new GiftControler ();
			return _instance;
		}
	}

	/// <summary>The hero gifts (Type 6) whose hero is of heroType; -1 takes any.</summary>
	public List<GiftData> GetHeroGift (int heroType) {
		return DataManager.Gifts.Objects.FindAll (g => g.Type == 6 && (heroType == -1 || DataManager.Heroes.GetObject (g.Gift1ExtraData).Type == heroType));
	}

	public List<GiftData> GetWeaponGift () {
		return DataManager.Gifts.Objects.FindAll (g => g.Type == 1 || g.Type == 4 || g.Type == 5);
	}

	public void ShowGiftDialog (GiftData gift, Action onSuccess, Action onClose) {
		HudBase hud = HudManager.Instance.OpenHud (gift.Type == 6 ? HudType.GiftHero : HudType.GiftWeapon);
		(hud.BaseWin as GiftUIControl).Show (gift, onSuccess, onClose);
	}

	public void ShowWUQIGift (Action onSuccess, Action onClose) {
		ShowGiftDialog (GetWeaponGift () [0], onSuccess, onClose);
	}
}
