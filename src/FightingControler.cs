/*
 * Computes the player's total fighting power as a stored base value plus the overall of each owned
 * weapon and each owned purple or legend hero. The static state remembers the latest total and the
 * value last shown. GetAllFighting must run before ShowChangeDialog so that newFighting is
 * current.
 */
using UnityEngine;
using System.Collections.Generic;


public class FightingControler
{
    /// <summary>
    /// Static, so shared by all callers. showFighting starts at 0.
    /// </summary>
    private static int newFighting;
    private static int showFighting;

    public static int GetAllFighting()
    {
        int yuanFighting = GameRunningData.LoadData<int>(Pref_Key.Fighting.ToString(), 200);
        yuanFighting += GetWeaponFighting();
        yuanFighting += GetHeroFighting();
        // Records the total for ShowChangeDialog to compare against.
        newFighting = yuanFighting;
        return yuanFighting;
    }

    public static int GetHeroFighting()
    {
        int overall = 0;
        // Only heroes returned for the purple and legend qualities are summed, and only those the
        // player owns.
        List<HeroData> HeroDatas = HeroControler.Instance.GetAllHeroDataShouldShow(HERO_QUALITY.purple);
        foreach (HeroData heroData in HeroDatas)
        {
            if (Util.IsHaveHero(heroData.Id))
            {
                overall += HeroControler.Instance.GetCurFinalOverall(heroData);
            }
        }

        List<HeroData> HeroDatas2 = HeroControler.Instance.GetAllHeroDataShouldShow(HERO_QUALITY.legend);
        foreach (HeroData heroData in HeroDatas2)
        {
            if (Util.IsHaveHero(heroData.Id))
            {
                overall += HeroControler.Instance.GetCurFinalOverall(heroData);
            }
        }
        return overall;
    }
    public static int GetWeaponFighting()
    {
        int weaponOverall = 0;
        List<WeaponData> weaponDatas = WeaponControler.Instance.GetAllWeaponDataShouldShow();
        foreach (WeaponData weaponData in weaponDatas)
        {
            if (Util.IsHaveWeapon(weaponData.Id))
            {
                weaponOverall += WeaponControler.Instance.GetCurDisplayFinalOveall(weaponData.Id, true);
            }
        }
        return weaponOverall;
    }

    public static void ShowChangeDialog()
    {
        if (showFighting == newFighting)
        {
            return;
        }
        // The first change only records the value, and a drop updates it without a popup. For
        // example, 0 → 1500 shows nothing; a later 1500 → 1600 opens a popup passing 1500 as the
        // old value and 1600 as the new one.
        if (showFighting != 0 && showFighting < newFighting)
        {
            SimpleDialog dialog = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog;
            dialog.ShowItem(Item_Type.Fighting, showFighting, newFighting);
        }
        showFighting = newFighting;
    }
}
