using System;
using UnityEngine;

/// <summary>
/// A gift pack's window: its name and price, a buy button that goes to billing behind the
/// LoadingMask, and a close button.
/// </summary>
public class GiftUIControl : BaseWin {
	public UILabel nameLabel;
	public UILabel priceLabel;

	GiftData mGift;
	Action mOnSuccess;
	Action mOnClose;

	public void Show (GiftData gift, Action onSuccess, Action onClose) {
		mGift = gift;
		mOnSuccess = onSuccess;
		mOnClose = onClose;
		nameLabel.text = gift.Name;
		priceLabel.text = gift.Price.ToString ();
	}

	public override void AddListener () {
		PGIAPManager.OnBillingFinished += OnBillingFinished;
	}

	public override void RemoveListener () {
		PGIAPManager.OnBillingFinished -= OnBillingFinished;
	}

	/// <summary>The buy button.</summary>
	public void OnBuy () {
		HudManager.Instance.OpenHud (HudType.LoadingMask, false);
		PGIAPManager.Pay (new BuyData { Id = mGift.Id, Name = mGift.Name, Price = mGift.Price });
	}

	/// <summary>A paid answer for this window's gift grants its hero or weapon, then calls onSuccess.</summary>
	void OnBillingFinished (BuyData payItem, bool success, string failCode) {
		if (!success || payItem.Id != mGift.Id)
			return;
		Util.GetItem (mGift.Type == 6 ? Item_Type.Character : Item_Type.Weapon, mGift.Gift1ExtraData, 1, false);
		if (mOnSuccess != null)
			mOnSuccess ();
	}

	/// <summary>The close button.</summary>
	public override void CloseOwn () {
		base.CloseOwn ();
		if (mOnClose != null)
			mOnClose ();
	}
}
