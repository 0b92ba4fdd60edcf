/*
 * MainButton gated by a level and a hero level. A lock object shows while either gate is unmet,
 * and clicking a locked button opens a tip dialog instead of selecting it. While enabled, the lock
 * refreshes on each LEVEL_UPGRADE broadcast.
 */
using UnityEngine;

public class MainButtonLock : MainButton
{
    public GameObject Lock;
    /// <summary>
    /// A value of 0 or less turns this gate off; openHeroLevel works the same way for its own gate.
    /// </summary>
    public int openLevel;
    public int openHeroLevel;

    void OnEnable()
    {
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.LEVEL_UPGRADE.ToString(),SetLock);
    }

    void OnDisable()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.LEVEL_UPGRADE.ToString(),SetLock);
    }

    public override void Start()
    {
        SetLock();
        base.Start();
    }

    public void SetLock()
    {
        int hLevel = GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1);
        if (Lock != null)
        {
            Lock.gameObject.SetActive((openLevel > 0 && GameRunningData.Instance.CurrLevel < openLevel) || (openHeroLevel > 0 && hLevel < openHeroLevel));
        }
    }

    public override void OnClick()
    {
        int hLevel = GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1);
        // The level gate is checked before the hero-level gate, so only one tip shows; the level
        // tip is formatted with that level's ZoneId_Index.
        if (openLevel > 0 && GameRunningData.Instance.CurrLevel < openLevel)
        {
            var win = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog, false, HudType.None, true).BaseWin as SimpleDialog;
            win.ShowTips(string.Format(GlobalText.UnLockTips, DataManager.Levels.GetObject(openLevel).ZoneId_Index));
        }
        else if (openHeroLevel > 0 && hLevel < openHeroLevel)
        {
            var win = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog, false, HudType.None, true).BaseWin as SimpleDialog;
            win.ShowTips(string.Format(GlobalText.UnLockTips2, openHeroLevel));
        }
        else
        {
            base.OnClick();
        }
    }
}
