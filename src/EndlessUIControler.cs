/*
 * Loads the endless-mode leaderboard window. On init it checks the stored season end time against
 * server time. If the season has ended, it zeroes the saved endless score and level and drops
 * received achievement ids above 100. It then builds the player's rank entry and submits it
 * through ServerLogic, or reuses a cached submit response. On either the success or the failure
 * path it requests season info, and a successful parse stores the season end, fills the player's
 * labels and lays out the ranking rows in a coroutine. OnEnable and OnDisable register and release
 * the tab-prompt listener as a pair, and Start picks and persists a random war-zone name once.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using LitJson;

public class EndlessUIControler : ServerBaseWin
{
    //战区随机选择一个名字
    public string WarZone;

    /// <summary>
    /// Stays null until getRankLstSuccess parses a reply. AddList reads its Ranklist, so
    /// RefreshRank must only run after a successful parse.
    /// </summary>
    private RankSeasonInfo rankSeasonInfo = null;
    /// <summary>
    /// Starts as a local entry holding the stored score, then is replaced by the server's myRank.
    /// RefreshTabPrompt and AddList use whichever bean was set last.
    /// </summary>
    public RankBean myRankBean;

    public Transform RankGridparent;

    public UILabel m_MyRank;
    public UILabel m_MyFighting;
    public UILabel m_MyCeng;

    public GameObject dailyPrompt;
    public GameObject gloryPrompt;

    public StreetItem mStreetItem;

    /// <summary>
    /// Loaded in InitUserData and again in OnEnable; myEndlessLevel is only loaded in OnEnable and
    /// is what RefreshRank shows in m_MyCeng.
    /// </summary>
    public int myEndlessScore;
    public int myEndlessLevel;
    public UILabel levelCount;
    public GameObject levelCountIsZero;

    public override bool InitUserData()
    {
        if (base.InitUserData())
        {
            // The stored end time is in seconds, since UpdateSeasonInfo divides milliseconds by
            // 1000, so the current time is divided the same way before comparing. For example, a
            // stored 1000 with a current 1001 counts as a new season.
            long endTime = GameRunningData.LoadData<long>(Pref_Key.SeasonEndTime.ToString());
            if (DateTimeExtension.currenttimemillis(ServerTime.Instance.GetTime()) / 1000 > endTime)
            {
                // 此时代表已经进入下个赛季
                GameRunningData.SaveData(Pref_Key.EndlessScore.ToString(), 0);
                GameRunningData.SaveData(Pref_Key.EndlessLevel.ToString(), 0);

                // Ids are gathered into a separate list first so that ReceivedAchievement is not
                // changed while the foreach is still enumerating it.
                List<int> tempCheck = new List<int>();

                foreach (int achievementId in GameRunningData.Instance.ReceivedAchievement)
                {
                    if (achievementId > 100)
                    {
                        tempCheck.Add(achievementId);
                    }
                }

                foreach (int achievementId in tempCheck)
                {
                    GameRunningData.Instance.ReceivedAchievement.Remove(achievementId);
                }
                // Persists the reset score, level and achievement list together before anything
                // reloads them.
                GameRunningData.Save();
            }



            // Reloaded after the possible reset, so in a new season the submitted bean carries 0.
            myEndlessScore = GameRunningData.LoadData<int>(Pref_Key.EndlessScore.ToString());
            myRankBean = new RankBean(50000, UserAccount.Instance.UID, UserAccount.Instance.UName, myEndlessScore, string.Empty);

            // serviceUpdateRankData caches the last successful submit response on ServerLogic.
            // When it is set, the submit is skipped and the flow goes straight to fetching season
            // info. Nothing in this class clears it.
            if (string.IsNullOrEmpty(ServerLogic.Instance.serviceUpdateRankData))
            {
                ServerLogic.Instance.UpdateRankInfo(myRankBean, UpdateRankInfoSuccess, UpdateRankInfoFail);
            }
            else
            {
                UpdateRankInfoSuccess(ServerLogic.Instance.serviceUpdateRankData);
            }

            return true;
        }
        return false;
    }

    // Use this for initialization
    void Start()
    {
        // The war zone is generated only when none is stored, so a player keeps the same one
        // across sessions.
        WarZone = GameRunningData.LoadData<string>(Pref_Key.WarZone.ToString());
        if (string.IsNullOrEmpty(WarZone))
        {
            List<PlayerNameData> playerNameList = new List<PlayerNameData>();

            foreach (PlayerNameData player in DataManager.PlayerNames.Objects)
            {
                // Only names of the First type are candidates for the war-zone name.
                if (player.Type == (int)PlayerNameDataType.First)
                {
                    playerNameList.Add(player);
                }
            }
            // Random.Range with int bounds excludes the maximum, so Range(0, 1) is always 0 and
            // the number passed to NumToString is always 1. The name index needs at least one
            // First-type entry; with none, index 0 is out of range.
            int maxWarzone = 1;
            WarZone = string.Format(GlobalText.warzoneFormat, playerNameList[UnityEngine.Random.Range(0, playerNameList.Count)].Name, Util.NumToString(UnityEngine.Random.Range(0, maxWarzone) + 1));
            GameRunningData.SaveData(Pref_Key.WarZone.ToString(), WarZone);
        }
    }

    public override void OnEnable()
    {
        base.OnEnable();
        GameUIControler.SetTitle(GlobalText.EndLess);

        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_RANK_TAB_PROMPT.ToString(), RefreshTabPrompt);
        // The grid's parent panel is sprung back to a fixed position each time the window opens,
        // so a previous scroll offset does not carry over.
        UIPanel panel = RankGridparent.parent.GetComponent<UIPanel>();
        if (panel != null)
        {
            SpringPanel.Begin(panel.cachedGameObject, new Vector3(28, -13, 0), 13);
        }
        RefreshTabPrompt();
        mStreetItem.Init(3000001);

        myEndlessLevel = GameRunningData.LoadData<int>(Pref_Key.EndlessLevel.ToString());
        myEndlessScore = GameRunningData.LoadData<int>(Pref_Key.EndlessScore.ToString());

        // Shows the remaining endless count when it is positive, and otherwise shows the zero
        // indicator in place of the label.
        if (GameRunningData.GetTJLTypeCount(EntranceTraningType.Endless) > 0)
        {
            levelCount.gameObject.SetActive(true);
            levelCount.text = GameRunningData.GetTJLTypeCount(EntranceTraningType.Endless).ToString();
            levelCountIsZero.SetActive(false);
        }
        else
        {
            levelCount.gameObject.SetActive(false);
            levelCountIsZero.SetActive(true);
        }
    }

    /// <summary>
    /// After registration the entry is submitted with score 0 rather than the stored score, and the
    /// cache check used in InitUserData is bypassed.
    /// </summary>
    public override void RegistSuccess()
    {
        base.RegistSuccess();
        myRankBean = new RankBean(50000, UserAccount.Instance.UID, UserAccount.Instance.UName, 0, string.Empty);
        ServerLogic.Instance.UpdateRankInfo(myRankBean, UpdateRankInfoSuccess, UpdateRankInfoFail);
    }

    private void getRankLstSuccess(string _rankJson)
    {
        Debug.Log(_rankJson);

        // A null parse result opens a dialog with NoSeasonTime whose callback closes this window,
        // so no rows are built.
        rankSeasonInfo = JsonUtil.getSeasonInfo(_rankJson);
        if (rankSeasonInfo == null)
        {
            DialogUIControl tempDialog = HudManager.Instance.OpenHud(HudType.PanelDialog).BaseWin as DialogUIControl;
            tempDialog.ShowConnectFail(GlobalText.NoSeasonTime, this.CloseOwn);
        }
        else
        {
            // The order matters here. The server's entry must replace the local one first so that
            // _id is the server rank. UpdateSeasonInfo needs rankSeasonInfo, and RefreshRank needs
            // both values.
            myRankBean = rankSeasonInfo.myRank;
            this.UpdateSeasonInfo();

            RefreshRank();
            // The broadcast reaches RefreshTabPrompt through the listener added in OnEnable, so
            // the glory prompt is recomputed with the new bean.
            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_RANK_TAB_PROMPT.ToString());
        }
    }

    /// <summary>
    /// On a failed season request, a connect-fail dialog is opened that closes this window when
    /// dismissed.
    /// </summary>
    private void getRankLstFail(string _param)
    {
        DialogUIControl tempDialog = HudManager.Instance.OpenHud(HudType.PanelDialog).BaseWin as DialogUIControl;
        tempDialog.ShowConnectFail(GlobalText.ConnectFail, CloseOwn);
    }

    private void UpdateRankInfoSuccess(string _rankJson)
    {
        // Caching the response lets later InitUserData calls skip the submit and go straight to
        // fetching season info.
        ServerLogic.Instance.serviceUpdateRankData = _rankJson;
        ServerLogic.Instance.GetRankSeasonInfo(UserAccount.Instance.UID, getRankLstSuccess, getRankLstFail);
    }

    /// <summary>
    /// A failed submit still fetches season info, so the leaderboard can show even if the score was
    /// not uploaded.
    /// </summary>
    private void UpdateRankInfoFail(string _param)
    {
        ServerLogic.Instance.GetRankSeasonInfo(UserAccount.Instance.UID, getRankLstSuccess, getRankLstFail);
    }


    public override void OnDisable()
    {
        base.OnDisable();
        // Pairs with the AddListener in OnEnable so that a disabled window does not receive prompt
        // refreshes.
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_RANK_TAB_PROMPT.ToString(), RefreshTabPrompt);
    }

    private void RefreshRank()
    {
        // _id is shown as the player's rank position.
        m_MyRank.text = myRankBean._id.ToString();
        m_MyFighting.text = myRankBean._score.ToString();
        m_MyCeng.text = myEndlessLevel.ToString();
        StartCoroutine(AddList());
    }

    /// <summary>
    /// Adds one pooled row every 0.05 s, each 50 units below the last. For example, entry i = 3
    /// sits at y = -150. Twenty entries fill y = 0 to -950, so -1000 is the next free slot.
    /// </summary>
    IEnumerator AddList()
    {
        SpringPanel.Begin(RankGridparent.parent.gameObject, new Vector3(28, -27.0f, 0), 8);
        // Clears the rows from any earlier fill before adding new ones.
        RankGridparent.DestroyAllChild();

        for (int i = 0; i < rankSeasonInfo.Ranklist.Count; ++i)
        {
            Transform _RankItem = PoolManager.Instance.BorrowResource(PoolManager.RankItemFilePath).transform;
            RankGridparent.AttachChild(_RankItem);
            RankItem ri = _RankItem.GetComponent<RankItem>();
            ri.InitData(rankSeasonInfo.Ranklist[i]);
            _RankItem.localPosition = new Vector3(0, -50 * i, 0);
            yield return new WaitForSeconds(0.05f);
        }

        // Only a rank beyond 20 gets the extra rows: a blank separator at -1000, then the player's
        // own entry at -1050.
        if (myRankBean._id > 20)
        {
            Transform _RankItemdain = PoolManager.Instance.BorrowResource(PoolManager.RankItemFilePath).transform;
            RankGridparent.AttachChild(_RankItemdain);
            RankItem ridian = _RankItemdain.GetComponent<RankItem>();
            ridian.InitData(new RankBean(string.Empty, 0));
            _RankItemdain.localPosition = new Vector3(0, -1000, 0);
            yield return new WaitForSeconds(0.05f);

            Transform _RankItem = PoolManager.Instance.BorrowResource(PoolManager.RankItemFilePath).transform;
            RankGridparent.AttachChild(_RankItem);
            RankItem ri = _RankItem.GetComponent<RankItem>();
            ri.InitData(myRankBean);
            _RankItem.localPosition = new Vector3(0, -1050, 0);
            yield return new WaitForSeconds(0.05f);
        }
    }

    public void RefreshTabPrompt()
    {
        // The glory tab prompt lights when RankControler returns at least one achievement to show
        // for the current bean.
        int gloryCount = RankControler.GetAllAchievementDataShouldShow(myRankBean).Count;

        gloryPrompt.SetActive(gloryCount > 0);
        // The daily prompt is always hidden by this method.
        dailyPrompt.SetActive(false);
    }

    public void ShowGuiZe()
    {
        DialogUIControl tempDialog = HudManager.Instance.OpenHud(HudType.PanelDialog).BaseWin as DialogUIControl;
        tempDialog.ShowGuiZe("ENDLESS");
    }

    public void ResetTimes()
    {
        // Sets the endless entry count to 1.
        GameRunningData.SaveTJLTypeCountData(EntranceTraningType.Endless, 1);
    }

    /// <summary>
    /// 更新赛季时间
    /// </summary>
    private void UpdateSeasonInfo()
    {
        // Stores the end time in seconds. InitUserData compares against it, and
        // SeasonTime.OnEnable uses it as the countdown target.
        GameRunningData.SaveData(Pref_Key.SeasonEndTime.ToString(), DateTimeExtension.currenttimemillis(rankSeasonInfo.EndTime) / 1000);
    }

    public override void CloseOwn()
    {
        // Closes the endless shop panel, if it is open, before this window closes.
        HudBase tempHud = HudManager.Instance.GetOpenHud(HudType.PanelEndlessShop);
        if (tempHud != null)
        {
            tempHud.BaseWin.CloseOwn();
        }
        base.CloseOwn();
    }
}
