// Stand-in for the billing SDK: no payment is ever taken, so every purchase is answered unpaid.
using System;

public delegate void EventResultWithPayItemResult (BuyData payItem, bool success, string failCode);

/// <summary>What a purchase is for.</summary>
public class BuyData {
	public int Id;
	public string Name;
	public int Price;
}

public static class PGIAPManager {
	public const string FailUnpaid = "unpaid";

	public static event EventResultWithPayItemResult OnBillingFinished;

	/// <summary>Asks to buy; the answer comes through OnBillingFinished, always unpaid.</summary>
	public static void Pay (BuyData buyData) {
		Finish (buyData, false, FailUnpaid);
	}

	/// <summary>Sends a billing result; only a test's own call may answer paid.</summary>
	public static void Finish (BuyData buyData, bool success, string failCode) {
		if (OnBillingFinished != null)
			OnBillingFinished (buyData, success, failCode);
	}
}
