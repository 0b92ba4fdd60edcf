/*
 * Lays out a row of reward slots for a loot result. Show walks the direct children and, going by
 * name, fills and shows the weapon fragment, hero fragment, two gold and lottery slots, hiding any
 * with nothing to show. Visible slots are placed left to right in child order, DeltaPosX apart,
 * with count as the running index; baoxiangCount counts the same slots except the lottery one.
 * Children with other names are left untouched.
 */
using System.Collections.Generic;
using UnityEngine;

public class LootFragmentUI : MonoBehaviour
{
    /// <summary>
    /// Number of visible slots after the last Show call; during the call it is the next slot's
    /// position index.
    /// </summary>
    public int count;
	/// <summary>
	/// Like count, but the lottery slot is not included.
	/// </summary>
	public int baoxiangCount;
    /// <summary>
    /// Horizontal spacing between slots in local units; slot n sits at x = DeltaPosX × n.
    /// </summary>
    public float DeltaPosX = 93;

    /// <summary>
    /// Slot order follows the child order in the hierarchy, not the parameter order: if WeaponLoot
    /// comes before GoldLoot and only those two show, they sit at x = 0 and x = 93. goldNums[0]
    /// feeds GoldLoot and goldNums[1] feeds Gold1Loot; a null or short list hides them.
    /// </summary>
    public void Show(int heroFragment, int heroNum, int weaponFragment, int weaponNum,int lotteryNum,List<int> goldNums=null)
    {
        count = 0;
		baoxiangCount = 0;
        // A fragment id of 0 forces its amount to 0, so that slot is hidden whatever amount was
        // passed.
        if (heroFragment == 0) { heroNum = 0; }
        if (weaponFragment == 0) { weaponNum = 0; }
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform ct = transform.GetChild(i);
            if (ct.name.Equals("WeaponLoot"))
            {
                if (weaponNum > 0)
                {
                    // The fragment id is turned into a base weapon id before its data is looked
                    // up.
                    WeaponData loadData = DataManager.GetBaseWeaponData(FragmentUtils.GetFragmentBaseID(weaponFragment));
                    ct.gameObject.SetActive(true);
                    for (int j = 0; j < ct.childCount; j++)
                    {
                        Transform child = ct.GetChild(j);
                        if (child.name.Equals("Root"))
                        {
                            // The old icon is destroyed first, so repeated Show calls do not stack
                            // icons under Root.
                            child.DestroyAllChild();
                            Transform headTransform = PoolManager.Instance.BorrowResource(loadData.IconPrefab).transform;
                            child.AttachChild(headTransform, true);
                            // Weapon icons are filled from the weapon data, while hero heads are
                            // attached as they are.
                            headTransform.GetComponent<Weapon_Hero>().updateUI(loadData, null);
                            UI2DSprite[] sprites = child.GetComponentsInChildren<UI2DSprite>();
                            foreach (UI2DSprite sprite in sprites)
                            {
                                // Raising each sprite's depth by 7 makes NGUI draw the borrowed
                                // icon's sprites over widgets with lower depth.
                                sprite.depth = sprite.depth + 7;
                            }
                        }
                        else if (child.name.Equals("Text"))
                        {
                            child.GetComponent<UILabel>().text = "x" + weaponNum;
                        }
                    }
                    ct.localPosition = new Vector3(DeltaPosX * count, 0, 0);
                    count++;
					baoxiangCount++;
                }
                else
                {
                    ct.gameObject.SetActive(false);
                }
            }
            else if (ct.name.Equals("HeroLoot"))
            {
                if (heroNum > 0)
                {
                    HeroData loadData = DataManager.GetBaseHeroData(FragmentUtils.GetFragmentBaseID(heroFragment));
                    ct.gameObject.SetActive(true);
                    for (int j = 0; j < ct.childCount; j++)
                    {
                        Transform child = ct.GetChild(j);
                        if (child.name.Equals("Root"))
                        {
                            child.DestroyAllChild();
                            Transform headTransform = PoolManager.Instance.BorrowResource(loadData.PrefabHeadPath).transform;
                            child.AttachChild(headTransform, true);
                            UI2DSprite[] sprites = child.GetComponentsInChildren<UI2DSprite>();
                            foreach (UI2DSprite sprite in sprites)
                            {
                                sprite.depth = sprite.depth + 7;
                            }
                        }
                        else if (child.name.Equals("Text"))
                        {
                            child.GetComponent<UILabel>().text = "x" + heroNum;
                        }
                    }
                    ct.localPosition = new Vector3(DeltaPosX * count, 0, 0);
                    count++;
					baoxiangCount++;
                }
                else
                {
                    ct.gameObject.SetActive(false);
                }
            }
            else if (ct.name.Equals("GoldLoot"))
            {
                if (goldNums!=null&&goldNums.Count > 0)
                {
                    ct.gameObject.SetActive(true);
                    for (int j = 0; j < ct.childCount; j++)
                    {
                        Transform child = ct.GetChild(j);
                        if (child.name.Equals("Text"))
                        {
                            // Gold amounts are shown as plain numbers, without the "x" prefix used
                            // for fragments.
                            child.GetComponent<UILabel>().text = goldNums[0].ToString();
                        }

                    }
                    ct.localPosition = new Vector3(DeltaPosX * count, 0, 0);
                    count++;
					baoxiangCount++;
                }
                else
                {
                    ct.gameObject.SetActive(false);
                }
            }
            else if (ct.name.Equals("Gold1Loot"))
            {
                if (goldNums != null && goldNums.Count > 1)
                {
                    ct.gameObject.SetActive(true);
                    for (int j = 0; j < ct.childCount; j++)
                    {
                        Transform child = ct.GetChild(j);
                        if (child.name.Equals("Text"))
                        {
                            child.GetComponent<UILabel>().text = goldNums[1].ToString();
                        }

                    }
                    ct.localPosition = new Vector3(DeltaPosX * count, 0, 0);
                    count++;
					baoxiangCount++;
                }
                else
                {
                    ct.gameObject.SetActive(false);
                }
            }
            else if (ct.name.Equals("LotteryLoot"))
            {
                if (lotteryNum > 0)
                {
                    ct.gameObject.SetActive(true);
                    for (int j = 0; j < ct.childCount; j++)
                    {
                        Transform child = ct.GetChild(j);
                        if (child.name.Equals("Text"))
                        {
                            // The lottery slot's text is cleared; lotteryNum only decides whether
                            // the slot shows.
                            child.GetComponent<UILabel>().text = string.Empty;
                        }

                    }
                    ct.localPosition = new Vector3(DeltaPosX * count, 0, 0);
                    count++;
                }
                else
                {
                    ct.gameObject.SetActive(false);
                }
            }
        }
    }
}
