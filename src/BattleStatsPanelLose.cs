/*
 * Shows the defeat panel. It recommends one random hero gift and one random weapon gift and
 * reports the failure. Show must run before either Invoke handler, because they open the gifts it
 * stored.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleStatsPanelLose : MonoBehaviour {

	public Transform recommend1;
	public Transform recommend2;
	public GameObject tipText;
	
	LevelData mLevelData;
	GiftData heroGift;
	GiftData weaponGift;

	public void Show () {	
		mLevelData = BattleScene.Instance.levelData;

		Recommend();

		CollectInfoManager.LevelFailed(new string[]{mLevelData.Id.ToString()});
	}
	
	void Recommend() {
		List<GiftData> heroGiftDatas = GiftControler.Instance.GetHeroGift(-1);
		// Random.Range with int arguments excludes the upper bound, so both gift lists must be
		// non-empty.
		heroGift = heroGiftDatas[Random.Range(0, heroGiftDatas.Count)];
		
		List<GiftData> weaponGiftDatas = GiftControler.Instance.GetWeaponGift();
		weaponGift = weaponGiftDatas[Random.Range(0, weaponGiftDatas.Count)];
		
		recommend1.SetChildActive(ShowGiftUI(heroGift));
		recommend2.SetChildActive(ShowGiftUI(weaponGift));

		if (mLevelData.Type == 2)
		{
			tipText.GetComponent<UILabel>().text=GlobalText.TipsText;
		}
	}

	/// <summary>
	/// Type 6 maps to "Hero" or "Partner" depending on the hero's Type. Types 1, 4 and 5 map to
	/// "Weapon". Any other type returns an empty string.
	/// </summary>
	string ShowGiftUI(GiftData gift) {
		string giftUIName = string.Empty;
		switch (gift.Type) {
		case 6:
				HeroData heroData=DataManager.Heroes.GetObject(gift.Gift1ExtraData);
				giftUIName = heroData.Type==100?"Hero":"Partner";
			break;
		case 1:
		case 4:
		case 5:
			giftUIName = "Weapon";
			break;
		}

		return giftUIName;
	}

	public void Invoke_OpenGift_Hero() {
		GiftControler.Instance.ShowGiftDialog(heroGift, null, null);
	}

	public void Invoke_OpenGift_Weapon() {
		GiftControler.Instance.ShowGiftDialog(weaponGift, null, null);
	}

	public void ReturnLevel() {
    ((HudManager.Instance.OpenHud(HudType.PanelLoading, false)).BaseWin as Loading).ApplicationLoadLevel (SceneName.Level);

	}

	public void PanelDownFinish() {
	}

	/// <summary>
	/// Gives touch control back to the open stats controller.
	/// </summary>
	public void PanelScoreIconsDown() {
		BattleStatsPanelController battleStatsPanelController = HudManager.Instance.GetOpenHud(HudType.PanelBattleStats).BaseWin as BattleStatsPanelController;
		battleStatsPanelController.ShowTouch();
	}
}
