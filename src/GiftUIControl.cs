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

	void OnBillingFinished (BuyData payItem, bool success, string failCode) {
		if (success && mOnSuccess != null)
			mOnSuccess ();
	}

	/// <summary>The close button.</summary>
	public override void CloseOwn () {
		base.CloseOwn ();
		if (mOnClose != null)
			mOnClose ();
	}
}
