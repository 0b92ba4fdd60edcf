/*
 * Tab-style button in a group of siblings. Activating one turns off every other MainButton under
 * the same parent, swaps the active and inactive sprite alphas, and raises the shared static
 * OnGroupButtonClick event with its Group and ButtonID.
 */
using UnityEngine;

public class MainButton : MonoBehaviour
{
    public enum MainButton_Type
    {
        //注意与隔壁文件MainTownManager同步
        PanelHeroInfoControler = 2,
        PanelWeaponInfoControler = 3,
        QuestTJLUIControler = 4,
        PanelShopControler = 5,
        PanelVipControler = 6,
        DailyAwardsUIControler = 7,
        MapUIControler = 8,
        PanelHeroWeaponChangeControler = 9,
        MapTJLUIControler = 10,
        GiftUIControler = 11,
        PanelWeaponInheritControler = 12,
        PanelWeaponSelControler = 13,
    }

    static public event EventGroupButton OnGroupButtonClick;

    public int ButtonID;
    public UIWidget activeSprite;
    public UIWidget UNactiveSprite;
    public bool startsActive;
    public bool mIsActive;
	public int Group;
	private bool initFlag;

    public virtual void Start()
    {
		if (!initFlag) {
			// mIsActive is set to the opposite of startsActive so that Set sees a change and
			// applies the sprite alphas; a button that starts active also raises the event once.
			mIsActive = !startsActive;
			Set (startsActive);
			if (mIsActive) {
				OnGroupButtonClick.Invoke (Group, ButtonID);
			}
			initFlag = true;
		}
    }

    public virtual void OnClick()
    {
		// Marking init here stops a later Start from overriding the clicked state; the event fires
		// even when the button was already active.
		initFlag = true;
        Set(true);
		OnGroupButtonClick.Invoke (Group, ButtonID);
    }

    void Set(bool state)
    {
        if (mIsActive != state)
        {
            if (state)
            {
                MainButton[] group = transform.parent.GetComponentsInChildren<MainButton>();
                foreach (MainButton btn in group)
                {
                    if (btn != this) btn.Set(false);
                }
            }
            mIsActive = state;
            if (activeSprite != null)
            {
                activeSprite.alpha = mIsActive ? 1f : 0f;
            }
            if (UNactiveSprite != null)
            {
                UNactiveSprite.alpha = mIsActive ? 0f : 1f;
            }
        }
    }

    public delegate void EventGroupButton(int Group, int ID);
}
