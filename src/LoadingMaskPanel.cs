/*
 * Blocking overlay that closes itself when a purchase finishes, when a REQUEST_FINISH broadcast
 * arrives, or after a real-time timeout.
 */
using UnityEngine;
using Broadcast;

public class LoadingMaskPanel : BaseWin
{
    float currentShowTime;

    /// <summary>
    /// Resetting the timer here gives each showing a full timeout.
    /// </summary>
    public override void OnEnable()
    {
        base.OnEnable();
        currentShowTime = 0;
    }

    /// <summary>
    /// Passes the name to SetChildActive to choose which child variant of the overlay is shown; the
    /// default is "1".
    /// </summary>
    public void Show(string which = "1")
    {
        transform.SetChildActive(which);
    }

    public override void AddListener()
    {
        base.AddListener();
        PGIAPManager.OnBillingFinished += new EventResultWithPayItemResult(OnBillingFinished);
        BroadcastMsg.Instance.AddListener(MSG_HUD.REQUEST_FINISH.ToString(), OnRequestFinished);
    }

    public override void RemoveListener()
    {
        base.RemoveListener();
        // A new delegate over the same target and method compares equal, so this removes the one
        // added in AddListener.
        PGIAPManager.OnBillingFinished -= new EventResultWithPayItemResult(OnBillingFinished);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REQUEST_FINISH.ToString(), OnRequestFinished);
    }

    private void OnBillingFinished(BuyData payItem, bool success, string failCode)
    {
        Debug.Log(name + ">>>> OnBillingFinished");
        CloseOwn();
    }

    private void OnRequestFinished()
    {
        Debug.Log(name + ">>>> OnRequestFinished");
        CloseOwn();
    }

    private void Update()
    {
        currentShowTime += RealTime.deltaTime;
        // The timeout is 6 seconds of real time, counted from when the overlay is shown.
        if (currentShowTime > 6.0f)
        {
            currentShowTime = 0;
            CloseOwn();
        }
    }
}
