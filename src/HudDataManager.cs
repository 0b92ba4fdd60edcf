/*
 * Holds a fixed table that maps HudTypes to HudData values, each built from a HudLevelType, an
 * integer and two flags, and reached through a shared instance that is created on first use. The
 * table is filled once in the constructor and returned by reference through HudLevlData, so any
 * change a caller makes to it is seen by every later reader of the same instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class HudDataManager
{
    /// <summary>
    /// Stays null until Instance is first read.
    /// </summary>
    static HudDataManager _instance;

    /// <summary>
    /// The empty dictionary from this initializer is replaced in the constructor, so callers never
    /// see it.
    /// </summary>
    Dictionary<HudType, HudData> _hudLevlData = new Dictionary<HudType, HudData>();

    public static HudDataManager Instance
    {
        // The first read constructs the table and later reads return that same object; because the
        // constructor is public, new HudDataManager() makes a separate instance with its own
        // table.
        get { if (_instance == null) { _instance = new HudDataManager(); } return _instance; }
    }

    public Dictionary<HudType, HudData> HudLevlData
    {
        // The live dictionary is returned, not a copy; looking up a HudType that is not listed
        // throws KeyNotFoundException through the indexer, while TryGetValue returns false.
        get { return _hudLevlData; }
    }

    public HudDataManager()
    {
        // The collection initializer calls Add for each entry, so listing a HudType twice would
        // throw ArgumentException here and make the first Instance read fail. Every entry uses
        // either UI or DialogUI and passes false for both flags. The integer runs from 2 to 100
        // for UI entries and from 303 to 830 for DialogUI entries, and many HudTypes share the
        // same value. A new window type needs its own line here, or lookups for it will find
        // nothing.
        _hudLevlData = new Dictionary<HudType, HudData>
        {
	        {HudType.PanelTJLQuest, new HudData(HudLevelType.DialogUI, false, 320, false)  }       ,
	        {HudType.PanelQuest, new HudData(HudLevelType.DialogUI, false, 320, false)  }           ,
	        {HudType.PanelLoading, new HudData(HudLevelType.DialogUI, false, 830, false)  }         ,
	        {HudType.PanelSimpleDialog, new HudData(HudLevelType.DialogUI, false, 820, false)  }    ,
	        {HudType.PausePanel, new HudData(HudLevelType.UI, false, 40, false)  }                  ,

	        {HudType.LoadingMask, new HudData(HudLevelType.DialogUI, false, 830, false)  }          ,
	        {HudType.PanelWeaponInherit, new HudData(HudLevelType.DialogUI, false, 330, false)  }   ,
	        {HudType.PanelTouSu, new HudData(HudLevelType.UI, false, 2, false)  }                   ,
	        {HudType.PanelExit, new HudData(HudLevelType.DialogUI, false, 802, false)  }            ,
	        {HudType.PanelDailyAwards, new HudData(HudLevelType.DialogUI, false, 303, false)  }     ,
	        {HudType.PanelSetting, new HudData(HudLevelType.UI, false, 3, false)  }                 ,
	        {HudType.Level_PanelMain, new HudData(HudLevelType.UI, false, 2, false)  }              ,
	        {HudType.PanelGuide, new HudData(HudLevelType.DialogUI, false, 801, false)  }           ,
	        {HudType.PanelDialog, new HudData(HudLevelType.DialogUI, false, 600, false)  }          ,

	        {HudType.GiftFirst, new HudData(HudLevelType.DialogUI, false, 540, false)  }            ,
	        {HudType.GiftWeapon, new HudData(HudLevelType.DialogUI, false, 540, false)  }           ,
	        {HudType.GiftFuHuoFirst, new HudData(HudLevelType.DialogUI, false, 540, false)  }       ,

	        {HudType.PanelBattleStats, new HudData(HudLevelType.UI, false, 10, false)  }            ,
	        {HudType.PanelHero, new HudData(HudLevelType.UI, false, 3, false)  }                    ,

	        {HudType.GiftHero, new HudData(HudLevelType.DialogUI, false, 540, false)  }             ,

	        {HudType.PanelWeapon, new HudData(HudLevelType.UI, false, 3, false)  }                  ,
	        {HudType.PanelMedal, new HudData(HudLevelType.UI, false, 3, false)  }                   ,
	        {HudType.PanelMap, new HudData(HudLevelType.UI, false, 3, false)  }                     ,

	        {HudType.PanelGift, new HudData(HudLevelType.UI, false, 3, false)  }                    ,

	        {HudType.PanelGetWeapon, new HudData(HudLevelType.DialogUI, false, 321, false)  }       ,
	        {HudType.PanelEndlessShop, new HudData(HudLevelType.DialogUI, false, 320, false)  }       ,
	        {HudType.PanelGetHero, new HudData(HudLevelType.DialogUI, false, 321, false)  }         ,
	        {HudType.GiftDailyFree, new HudData(HudLevelType.DialogUI, false, 540, false)  }        ,

	        {HudType.PanelTJL, new HudData(HudLevelType.UI, false, 3, false)  }                     ,
	        {HudType.PanelShop, new HudData(HudLevelType.UI, false, 3, false)  }                    ,

	        {HudType.PanelChangeHero, new HudData(HudLevelType.UI, false, 100, false)  }            ,
	        {HudType.PanelMailInfo, new HudData(HudLevelType.DialogUI, false, 360, false)  }        ,
	        {HudType.GiftFuHuo, new HudData(HudLevelType.DialogUI, false, 540, false)  }            ,
	        {HudType.PanelWeaponSelect, new HudData(HudLevelType.UI, false, 60, false)  }           ,
	        {HudType.PanelChangeWeapon, new HudData(HudLevelType.UI, false, 100, false)  }          ,
	        {HudType.PanelWeaponInfo, new HudData(HudLevelType.UI, false, 58, false)  }             ,
	        {HudType.PanelSlot, new HudData(HudLevelType.UI, false, 3, false)  }                    ,
	        {HudType.PanelTeam, new HudData(HudLevelType.UI, false, 57, false)  }                   ,
	        {HudType.PanelHeroInfo, new HudData(HudLevelType.UI, false, 55, false)  }               ,

	        {HudType.PanelActive, new HudData(HudLevelType.UI, false, 3, false)  }                  ,
	        {HudType.PanelBig_Wheel, new HudData(HudLevelType.UI, false, 3, false)  }               ,
	        {HudType.PanelMail, new HudData(HudLevelType.UI, false, 3, false)  }                    ,
	        {HudType.PanelSlotResult, new HudData(HudLevelType.UI, false, 100, false)  }           ,

	        {HudType.PanelUserInfo, new HudData(HudLevelType.DialogUI, false, 310, false)  }        ,
	        {HudType.BattleOverUpgrade, new HudData(HudLevelType.UI, false, 61, false)  }           ,

	        {HudType.GiftVipBox, new HudData(HudLevelType.DialogUI, false, 540, false)  }           ,
	        {HudType.PanelSlotShow, new HudData(HudLevelType.DialogUI, false, 321, false)  }        ,

	        {HudType.PanelEndLess, new HudData(HudLevelType.UI, false, 3, false)  }                 ,
	        {HudType.PanelAchievement, new HudData(HudLevelType.DialogUI, false, 320, false)  }      ,
			{HudType.PanelEndlessQuest, new HudData(HudLevelType.DialogUI, false, 320, false)  }      
        };
    }
}
