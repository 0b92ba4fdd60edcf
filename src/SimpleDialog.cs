/*
 * Shows one short popup at a time, such as a reward, a fighting-power rise, a level-up or a tip.
 * ShowItem either displays an item at once or queues it while another is showing. Show activates
 * or borrows the named child view, sets the background and starts a timer. Update counts that
 * timer down, then shows the next queued item, and closes the window when nothing is left.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System;
public class SimpleDialog : BaseWin
{
    /// <summary>
    /// Timer state shared by Show, which sets it, and Update, which counts it down and clears it.
    /// </summary>
    private bool isShowing;
    private float ShowTimeLeftTemp;

    public Transform bg;
    public GameObject Mask;
    public Transform OtherTransform;

    /// <summary>
    /// Items waiting to show, oldest first. ShowItem caps its length.
    /// </summary>
    public List<SlotData> showQueue;

    private void Awake()
    {
        isShowing = false;
        ShowTimeLeftTemp = 0;
        showQueue = new List<SlotData>();
    }

    // Update is called once per frame
    void Update()
    {
        if (isShowing)
        {
            // NGUI's RealTime delta is unscaled, so popups still expire while the time scale is 0.
            ShowTimeLeftTemp = ShowTimeLeftTemp - RealTime.deltaTime;

            if (ShowTimeLeftTemp < 0)
            {
                isShowing = false;
            }
        }
        else if (showQueue.Count != 0)
        {
            // Takes the oldest entry. isShowing is false here, so ShowItem displays it rather than
            // queueing it again.
            SlotData slotData = showQueue[0];
            showQueue.Remove(slotData);
            ShowItem((Item_Type)slotData.Type, slotData.ExtraData, slotData.Amount);
        }
        else
        {
            // Runs on every frame in which nothing is showing or queued. A caller must therefore
            // call ShowItem right after opening the window, before its next Update.
            CloseOwn();            
        }
    }
    
    /// <summary>
    /// The ShowTimeLeftTemp parameter hides the field of the same name, which is why the assignment
    /// below uses this.
    /// </summary>
    private Transform Show(string other, string bgName = "Simple", float ShowTimeLeftTemp = 1f)
    {
        // The mask is hidden only for the Fighting popup.
        Mask.SetActive(!other.Equals("Fighting"));

            if (other.Equals("Fighting") || other.Equals("Upgrade"))
            {

            }
            else
            {
                gameObject.GetComponent<PlayAllTweenerWhenEnable>().Play(3);
            }
        // When SetChildActive gives null, the view is borrowed from the Hud/SimpleDialogItem path
        // and attached, so a later call can find it.
        Transform child = OtherTransform.SetChildActive(other);
        if (child == null)
        {
            child = PoolManager.Instance.BorrowResource("Hud/SimpleDialogItem/" + other).transform;
            OtherTransform.AttachChild(child);
        }
        this.ShowTimeLeftTemp = ShowTimeLeftTemp;
        isShowing = true;
        transform.localPosition = UnityEngine.Vector3.zero;
        bg.SetChildActive(bgName);
        return child;
    }

    private void ShowGold(int size)
    {
        Transform child = Show("Gold");
        // A size of 5 is shown as "x5".
        child.GetComponent<UILabel>().text = "x" + size;
    }

    private void ShowGem(int size)
    {
        Transform child = Show("Gem");
        child.GetComponent<UILabel>().text = "x" + size;
    }

    private void ShowLottery(int size)
    {
        Transform child = Show("Lottery");
        child.GetComponent<UILabel>().text = "x" + size;
    }

    private void ShowEndlessGold(int size)
    {
        Transform child = Show("EndLessGold");
        child.GetComponent<UILabel>().text = "x" + size;
    }

    private void ShowCharacterFragment(int size, int heroID)
    {
        Transform child = Show("CharacterFragment");
        child.GetComponent<UILabel>().text = "x" + size;
        for (int i = 0; i < child.childCount; ++i)
        {
            Transform root = child.GetChild(i);
            if (root.name.Equals("Root"))
            {
                root.DestroyAllChild();
                // The icon is looked up by the base id that FragmentUtils derives from the
                // fragment id.
                HeroData hero = DataManager.GetBaseHeroData(FragmentUtils.GetFragmentBaseID(heroID));
                Transform tempIcon = PoolManager.Instance.BorrowResource(hero.PrefabHeadPath).transform;
                root.AttachChild(tempIcon);

                UI2DSprite[] tempSprites = root.GetComponentsInChildren<UI2DSprite>();

                foreach (var t2dSprite in tempSprites)
                {
                    // Each sprite in the new icon is raised by 4 depth, the same step used for the
                    // Character and Weapon icons.
                    t2dSprite.depth = t2dSprite.depth + 4;
                }
            }
        }
    }

    private void ShowWeaponFragment(int size, int weaponID)
    {
        Transform child = Show("WeaponFragment");
        child.GetComponent<UILabel>().text = "x" + size;
        for (int i = 0; i < child.childCount; ++i)
        {
            Transform root = child.GetChild(i);
            if (root.name.Equals("Root"))
            {
                root.DestroyAllChild();
                WeaponData weapon = DataManager.GetBaseWeaponData(FragmentUtils.GetFragmentBaseID(weaponID));
                Transform tempIcon = PoolManager.Instance.BorrowResource(weapon.IconPrefab).transform;
                root.AttachChild(tempIcon);
                tempIcon.GetComponent<Weapon>().updateUI(weapon);
            }
            else if (root.name.Equals("Which"))
            {
                // The fragment index from FragmentUtils picks the child under Which, and the same
                // index is appended to the BujianText label.
                root.SetChildActive(FragmentUtils.GetWhichFragment(weaponID).ToString());
            }
            else if (root.name.Equals("BujianText"))
                root.GetComponent<UILabel>().text = GlobalText.WeaponFragmentName + FragmentUtils.GetWhichFragment(weaponID);
        }
    }

    private void ShowCharacter(int size, int heroID)
    {
        // Passes an empty background name and a 2.5 s display time, longer than the 1 s default.
        Transform child = Show("Character", string.Empty, 2.5f);
        HeroData hero = DataManager.GetBaseHeroData(heroID);

        for (int i = 0; i < child.childCount; ++i)
        {
            Transform root = child.GetChild(i);
            if (root.name.Equals("HeroRoot"))
            {
                root.DestroyAllChild();
                Transform tempIcon = PoolManager.Instance.BorrowResource(DataManager.GetBaseHeroData(heroID).PrefabShopIconPath).transform;
                root.AttachChild(tempIcon);
                UI2DSprite[] tempSprites = root.GetComponentsInChildren<UI2DSprite>();

                foreach (var t2dSprite in tempSprites)
                {
                    t2dSprite.depth = t2dSprite.depth + 4;
                }
            }
            else if (root.name.Equals("Name"))
            {
                root.GetComponent<UILabel>().text = hero.Name;
            }
            else if (root.name.Equals("Fighting_Text"))
            {
                root.GetComponent<UILabel>().text = HeroControler.Instance.GetCurFinalOverall(hero).ToString();
            }
            else if (root.name.Equals("Star"))
            {
                // The current max star id is mapped through GetWeaponHeroLevelID before the star
                // children are set.
                int starID = Util.GetCurMaxStarID(false, hero.Id);
                starID = Util.GetWeaponHeroLevelID( starID );
                root.SetChildActiveForStar(starID);
            }
        }
    }

    private void ShowWeapon(int size, int weaponID)
    {
        Transform child = Show("Weapon", string.Empty, 2.5f);
        // Turning the view off and on again makes Unity rerun its components' OnDisable and
        // OnEnable, even if it was already active.
        child.gameObject.SetActive(false);
        child.gameObject.SetActive(true);
        WeaponData weapon = DataManager.GetBaseWeaponData(weaponID);
        for (int i = 0; i < child.childCount; ++i)
        {
            Transform root = child.GetChild(i);
            if (root.name.Equals("WeaponRoot"))
            {
                root.DestroyAllChild();
                Transform tempIcon = PoolManager.Instance.BorrowResource(weapon.IconPrefab).transform;
                root.AttachChild(tempIcon);
                tempIcon.GetComponent<Weapon>().updateUI(weapon);
                UI2DSprite[] tempSprites = root.GetComponentsInChildren<UI2DSprite>();

                foreach (var t2dSprite in tempSprites)
                {
                    t2dSprite.depth = t2dSprite.depth + 4;
                }
            }
            else if (root.name.Equals("WeaponName"))
            {
                root.GetComponent<UILabel>().text = weapon.Name;
            }
            else if (root.name.Equals("Star"))
            {
                int starID = Util.GetCurMaxStarID(true, weaponID);
                starID = Util.GetWeaponHeroLevelID(starID);
                root.SetChildActiveForStar(starID);
            }
            else if (root.name.Equals("AttributeRestraint"))
            {
                root.SetChildActive(weapon.AttackType.ToString());
            }
            else if (root.name.Equals("Fighting_Text"))
            {
                root.GetComponent<UILabel>().text = WeaponControler.Instance.GetCurDisplayFinalOveall(weapon.Id, true).ToString();
            }
        }
    }

    private void ShowFighting(int old, int newFighting)
    {
        // Fighting shows for 1.6666 s, and the labels live under an inner child also named
        // Fighting.
        Transform child = Show("Fighting", string.Empty, 1.6666f).Find("Fighting");
        child.gameObject.SetActive(false);
        child.gameObject.SetActive(true);
        for (int i = 0; i < child.childCount; ++i)
        {
            Transform root = child.GetChild(i);
            if (root.name.Equals("Text"))
            {
                // At time scale 0 the final value is set directly. The counting coroutine's
                // WaitForSeconds and its Time.deltaTime steps would not advance at that scale.
                if (TimeManager.GetTimeScale() == 0)
                {
                    root.GetComponent<UILabel>().text = newFighting.ToString();
                }
                else
                {
                    root.GetComponent<UILabel>().text = old.ToString();
                    StartCoroutine(AddTextNumFighting(root.GetComponent<UILabel>(), old, newFighting, 0.6f));
                }
            }
        }
    }

    /// <summary>
    /// After a 0.2 s pause, the value is stepped linearly on each fixed update, with a sound on
    /// each step. For example, old 1000, new 1600, duration 0.6 and t = 0.3 gives 1000 + 600 × 0.5
    /// = 1300.
    /// </summary>
    private IEnumerator AddTextNumFighting(UILabel label, float oldText, float newText, float duration = 0.2f)
    {
        yield return new WaitForSeconds(0.2f);
        float t = 0;
        while (t < duration)
        {

            AudioManager.PlaySound(AudioManager.PowerAddFilePath);
            label.text = ((int)(oldText + (newText - oldText) * t / duration)).ToString();
            yield return new WaitForFixedUpdate();
            t += Time.deltaTime;
        }
        // Sets the exact new value at the end, since the last in-loop step falls short of it.
        label.text = newText.ToString();
    }

    private void ShowUpgrade(int old, int newUpgrade)
    {
        Transform child = Show("Upgrade", string.Empty, 2.5f);
        AudioManager.PlaySound(AudioManager.LevelUpFilePath);
        child.gameObject.SetActive(false);
        child.gameObject.SetActive(true);
        child.GetComponentInChildren<UILabel>().text = old.ToString();
        if (TimeManager.GetTimeScale() == 0)
        {
            child.GetComponentInChildren<UILabel>().text = newUpgrade.ToString();
        }
        else
        {
            child.GetComponentInChildren<UILabel>().text = old.ToString();
            StartCoroutine(AddTextNum(child.GetComponentInChildren<UILabel>(), old, newUpgrade, 0.6f));
        }
    }

    /// <summary>
    /// Same linear count as the fighting version, but without the initial pause or the per-step
    /// sound.
    /// </summary>
    private IEnumerator AddTextNum(UILabel label, float oldText, float newText, float duration = 0.2f)
    {
        float t = 0;
        while (t < duration)
        {
            label.text = ((int)(oldText + (newText - oldText) * t / duration)).ToString();
            yield return new WaitForFixedUpdate();
            t += Time.deltaTime;
        }
        label.text = newText.ToString();
    }

    public void ShowTips(string tips)
    {
        Transform child = Show("Text");
        child.GetComponentInChildren<UILabel>().text = tips;
    }

    public void ShowItem(Item_Type type, int ExtraData, int Num)
    {
        // Returns early when this.gameObject compares as null.
        if (this.gameObject == null)
        {
            return;
        }
        if (isShowing)
        {
            // Before adding, the oldest entry is dropped once more than two are waiting, so the
            // queue never exceeds three. For example, if three are waiting, a fourth pushes out
            // the first.
            if (showQueue.Count > 2)
            {
                showQueue.RemoveAt(0);
            }
            SlotData slotData = new SlotData();
            slotData.Type = (int)type;
            slotData.ExtraData = ExtraData;
            slotData.Amount = Num;
            showQueue.Add(slotData);
            return;
        }

        switch (type)
        {
            case Item_Type.Gold:
                ShowGold(Num);
                break;
            case Item_Type.Gem:
                ShowGem(Num);
                break;
            case Item_Type.WeaponFragment:
                ShowWeaponFragment(Num, ExtraData);
                break;
            case Item_Type.CharacterFragment:
                ShowCharacterFragment(Num, ExtraData);
                break;
            case Item_Type.Character:
                ShowCharacter(Num, ExtraData);
                break;
            case Item_Type.Weapon:
                ShowWeapon(Num, ExtraData);
                break;
            case Item_Type.Fighting:
                //战力弹框  Num新的战力   ExtraData旧战力
                ShowFighting(ExtraData, Num);
                break;
            case Item_Type.Upgrade:
                //升级弹框   Num新的等级   ExtraData旧等级
                ShowUpgrade(ExtraData, Num);
                break;
            case Item_Type.Lottery:
                ShowLottery(Num);
                break;
           case Item_Type.EndlessGold:
                ShowEndlessGold(Num);
                break;
            // An unknown type shows nothing and leaves isShowing false, so the next Update moves
            // on or closes the window.
            default:

                break;
        }
    }

    public override void CloseOwn()
    {
        // Resets the item area and re-enables the background root before closing, so the next open
        // starts from that state.
        OtherTransform.SetChildActive(string.Empty);
        bg.gameObject.SetActive(true);
        base.CloseOwn();
    }
}
