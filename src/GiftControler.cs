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

	public List<GiftData> GetHeroGift (int heroType) {
		return new List<GiftData> ();
	}

	public List<GiftData> GetWeaponGift () {
		return new List<GiftData> ();
	}

	public void ShowGiftDialog (GiftData gift, Action onSuccess, Action onClose) {
	}

	public void ShowWUQIGift (Action onSuccess, Action onClose) {
	}
}
