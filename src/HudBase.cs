/*
 * Configures a UI panel from a CSV row looked up by the name of its HudType, attaches a pooled
 * mask when that row asks for one, and links the BaseWin found under Root. It then shows and hides
 * the window with optional tweens. Init must run before Open or Close, because it fills the panel
 * order, the mask and _baseWin. Close either hides at once or starts a one-second countdown in
 * closeTweenTime that Update runs down to HideWin, and Open during that countdown cancels it.
 * HideWin then destroys or deactivates the object according to HudDestroyType.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class HudBase : MonoBehaviour
{
    public HudType HudType;
    public HudLevelType hudLevelType;
    public bool AddLink = false;//窗口开启后回到某窗口
    public HudType LastHud;//开启本窗口播放动画时，给上一个窗口偷路用 
    public int Level;
    public HudDestroyType HudDestroyType;

    public GameObject Root;
    public GameObject Mask;

    public HudCsvData hcd;

    private bool _init = false;
    /// <summary>
    /// Seconds left before a pending close hides the window; -1 or any negative value means no
    /// close is pending.
    /// </summary>
    private float closeTweenTime;

    private BaseWin _baseWin;
    public BaseWin BaseWin
    {
        get { return _baseWin; }
    }

    void Awake()
    {
        _init = false;
    }
    public virtual void Init(HudType _hudType, bool editorRefresh = false)
    {
        // A repeat call does nothing unless editorRefresh is set, which reapplies the CSV data and
        // panel order but skips the mask setup.
        if (_init && !editorRefresh) return;

        UIPanel panel = GetComponent<UIPanel>();
        _baseWin = Root.GetComponentInChildren<BaseWin>();

        // The row key is the enum name as text, for example HudType.PanelShop is looked up as
        // "PanelShop".
        hcd = DataManager.HudCsvDatas.GetObject(_hudType.ToString());
        this.HudType = _hudType;
        this.Level = hcd.Level;
        // Enum.Parse throws if the CSV text is not exactly a HudLevelType name.
        hudLevelType = (HudLevelType)System.Enum.Parse(typeof(HudLevelType), hcd.HudLevelType);

        // The one Level value sets both depth and sorting order, and the layer is named by the raw
        // CSV string.
        panel.depth = hcd.Level;
        panel.sortingOrder = hcd.Level;
        panel.sortingLayerName = hcd.HudLevelType;

        if (!editorRefresh && hcd.HasMask)
        {
            if (Mask == null)
                Mask = PoolManager.Instance.BorrowResource(PoolManager.HudMaskFilePath);

            Root.transform.AttachChild(Mask.transform, false);
            Mask.GetComponent<UI2DSprite>().alpha = hcd.MaskAlpha;

            UIEventTrigger button = Mask.GetComponent<UIEventTrigger>();
            // Clearing first keeps repeated Init calls from stacking more than one close handler
            // on the mask.
            button.onPress.Clear();

            if (hcd.MaskClose)
                EventDelegate.Add(button.onPress, new EventDelegate(_baseWin, "CloseOwn"));
        }

        if (_baseWin != null)
        {
            // The back reference is set before _baseWin.Init so that its Init can reach this
            // HudBase.
            _baseWin.HudBase = this;
            _baseWin.Init();
        }

        _init = true;
        closeTweenTime = -1;
    }

    public virtual void Open(bool playAnim)
    {
        // A pending close is finished at once: its tweens stop and the window is hidden, not
        // destroyed, before it is shown again.
        if (closeTweenTime >= 0)
        {
            closeTweenTime = -1;
            GetComponent<PlayAllTweenerWhenEnable>().StopAllTween();
            gameObject.SetActive(false);
        }

        gameObject.SetActive(true);

        // Open tweens play only when the component exists and playAnim is true; otherwise the
        // window simply appears.
        if (GetComponent<PlayAllTweenerWhenEnable>() != null && playAnim)
        {
            GetComponent<PlayAllTweenerWhenEnable>().PlayOpenTweens();
        }
    }

    void Update()
    {
        if (closeTweenTime >= 0)
        {
            closeTweenTime -= RealTime.deltaTime;

            // Example: from 1 with frames of 0.3 s the value goes 0.7, 0.4, 0.1, -0.2, and HideWin
            // runs on the fourth frame; staying negative stops further countdown.
            if (closeTweenTime < 0)
            {
                HideWin();
            }
        }
    }
    public virtual void Close(bool forceStopAnim = false)
    {
        // Only the root component is asked whether close tweens exist, but close tweens then play
        // on it and on every child that has the component.
        if (GetComponent<PlayAllTweenerWhenEnable>() && GetComponent<PlayAllTweenerWhenEnable>().HasCloseTweens())
        {
            PlayAllTweenerWhenEnable[] scs = GetComponentsInChildren<PlayAllTweenerWhenEnable>();

            if (scs != null && scs.Length > 0)
            {
                // The wait is a fixed one second, whatever the tweens' own lengths.
                closeTweenTime = 1;
                foreach (PlayAllTweenerWhenEnable sc in scs)
                {
                    sc.PlayCloseTweens();
                }
            }
        }
        else
        {
            HideWin();
        }
    }

    void HideWin()
    {
        if (GetComponent<PlayAllTweenerWhenEnable>() != null)
        {
            GetComponent<PlayAllTweenerWhenEnable>().StopAllTween();
        }

        // A HudDestroyType other than Destroy or Hide leaves the object active.
        if (HudDestroyType == HudDestroyType.Destroy)
        {
            Destroy(gameObject);
        }
        else if (HudDestroyType == HudDestroyType.Hide)
        {
            gameObject.SetActive(false);
        }
    }

    public override bool Equals(object o)
    {
        if (o is HudBase)
        {
            // Two windows are equal when their HudType matches, and GetHashCode returns that same
            // enum value, so the two agree in dictionaries and sets.
            return (o as HudBase).HudType == HudType;
        }

        return false;
    }

    public override int GetHashCode()
    {
        return (int)HudType;
    }

}
