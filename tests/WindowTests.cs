/*
 * Checks the HUD window system and small UI scripts: opening and closing windows through
 * HudManager with masks, layers, links and close tweens, the SimpleDialog's queued notices, the
 * loading mask, tab buttons and their lock, audio playback and a shop-dependent collider. Each
 * test registers only the prefabs it needs with Window, Item or DialogPrefab, opens them through
 * HudManager and steps time with Run or Engine.Step. The constructor registers the mask prefab and
 * subscribes to MainButton.OnGroupButtonClick so every tab click is recorded in clicks as a
 * (group, id) pair; TestWorld's reset nulls that static delegate before the next test.
 */
using System.Collections.Generic;
using System.Linq;
using Broadcast;
using UnityEngine;
using Xunit;

public class WindowTests : TestWorld {
	/// <summary>
	/// Kept per test, since xUnit creates a new class instance for each test.
	/// </summary>
	readonly List<(int, int)> clicks = new List<(int, int)> ();

	public WindowTests () {
		RegisterMask ();
		MainButton.OnGroupButtonClick += (group, id) => clicks.Add ((group, id));
	}

	static HudBase Open (HudType type) {
		return HudManager.Instance.OpenHud (type);
	}

	/// <summary>
	/// Registers a notice item prefab under Hud/SimpleDialogItem/ plus the name, with a UILabel on
	/// its root and a child UILabel for each extra name; Notice later finds shown items by these
	/// names.
	/// </summary>
	static Transform Item (string name, params string[] labels) {
		GameObject go = new GameObject (name);
		Engine.RegisterPrefab ("Hud/SimpleDialogItem/" + name, go);
		go.AddComponent<UILabel> ();
		foreach (string label in labels)
			Make<UILabel> (label, go.transform);
		return go.transform;
	}

	/// <summary>Registers the SimpleDialog window with its notice items.</summary>
	static void DialogPrefab () {
		// The three labels are made as children of the window root and then assigned to the
		// dialog's fields.
		SimpleDialog d = Window<SimpleDialog> (HudType.PanelSimpleDialog, "Mask", "bg", "Other");
		d.gameObject.AddComponent<PlayAllTweenerWhenEnable> ();
		d.Mask = d.transform.Find ("Mask").gameObject;
		d.bg = d.transform.Find ("bg");
		d.OtherTransform = d.transform.Find ("Other");
		foreach (string name in new[] { "Gold", "Gem", "Lottery", "Text", "Upgrade" })
			Item (name);
		// The Fighting item needs a nested Fighting/Text label, which the counting test reads with
		// that sub-path.
		Make<UILabel> ("Text", Item ("Fighting", "Fighting").Find ("Fighting"));
		Item ("WeaponFragment", "Root", "Which", "BujianText");
		Item ("CharacterFragment", "Root");
		Item ("Character", "HeroRoot", "Name", "Fighting_Text", "Star");
		Item ("Weapon", "WeaponRoot", "WeaponName", "Star", "AttributeRestraint", "Fighting_Text");
		foreach (string id in new[] { "2001", "2002" }) {
			GameObject icon = new GameObject (id);
			Engine.RegisterPrefab ("Prefab/WeaponIcon/" + id, icon);
			icon.AddComponent<Weapon> ();
		}
	}

	static SimpleDialog Dialog () {
		DialogPrefab ();
		return Open (HudType.PanelSimpleDialog).BaseWin as SimpleDialog;
	}

	/// <summary>The text of the open SimpleDialog's notice child (or of its sub-label), null when hidden.</summary>
	static string Notice (string child, string sub = null) {
		// Throws if the dialog is not open or the child was never created; null is returned only
		// for a child that exists but is hidden.
		Transform t = (HudManager.Instance.GetOpenHud (HudType.PanelSimpleDialog).BaseWin as SimpleDialog).OtherTransform.Find (child);
		return t.gameObject.activeSelf ? (sub == null ? t : t.Find (sub)).GetComponent<UILabel> ().text : null;
	}

	static T[] Tabs<T> (int count) where T : MainButton {
		// Tabs share one parent and group 7, with button ids 0 to count − 1, each holding an
		// active and an inactive sprite.
		Transform parent = new GameObject ("Tabs").transform;
		T[] tabs = new T[count];
		for (int i = 0; i < count; i++) {
			tabs [i] = Make<T> ("Tab" + i, parent);
			tabs [i].ButtonID = i;
			tabs [i].Group = 7;
			tabs [i].activeSprite = Make<UI2DSprite> ("On", tabs [i].transform);
			tabs [i].UNactiveSprite = Make<UI2DSprite> ("Off", tabs [i].transform);
		}
		return tabs;
	}

	[Fact]
	public void SimpleDialogQueuesNoticesCountsUpAndClosesWhenDone () {
		SimpleDialog d = Dialog ();
		// Gold goes on screen at once; afterwards the queue holds Lottery, Fighting and Upgrade in
		// call order.
		d.ShowItem (Item_Type.Gold, 0, 5);
		foreach (Item_Type type in new[] { Item_Type.Gem, Item_Type.Lottery, Item_Type.Fighting, Item_Type.Upgrade })
			d.ShowItem (type, 100, 160);
		Assert.Equal ("x5", Notice ("Gold"));
		Assert.Equal (new[] { Item_Type.Lottery, Item_Type.Fighting, Item_Type.Upgrade }, d.showQueue.Select (s => (Item_Type)s.Type));
		// Each notice lasts about a second: after 1.1 s Gold is hidden and Lottery shows its num,
		// x160.
		Run (1.1f);
		Assert.Equal ((null, "x160"), (Notice ("Gold"), Notice ("Lottery")));
		Run (1.1f);
		// Fighting and Upgrade count from the extra value 100 up to num 160 over about a second,
		// so midway they read between 101 and 159.
		Assert.Equal ("100", Notice ("Fighting", "Fighting/Text"));
		Run (0.5f);
		Assert.InRange (int.Parse (Notice ("Fighting", "Fighting/Text")), 101, 159);
		Run (0.5f);
		Assert.Equal ("160", Notice ("Fighting", "Fighting/Text"));
		Run (1f);
		Assert.InRange (int.Parse (Notice ("Upgrade")), 101, 159);
		Run (1f);
		Assert.Equal ("160", Notice ("Upgrade"));
		// Once the queue is empty the dialog closes itself.
		Run (2f);
		Assert.Null (HudManager.Instance.GetOpenHud (HudType.PanelSimpleDialog));
	}

	[Theory]
	[InlineData (Item_Type.Gem, 0, 6, "Gem", null, "x6")]
	[InlineData (Item_Type.Lottery, 0, 7, "Lottery", null, "x7")]
	[InlineData (Item_Type.WeaponFragment, 20013, 2, "WeaponFragment", "BujianText", "武器部件3")]
	[InlineData (Item_Type.CharacterFragment, 10012, 4, "CharacterFragment", null, "x4")]
	[InlineData (Item_Type.Character, 1002, 1, "Character", "Name", "苏菲")]
	[InlineData (Item_Type.Weapon, 2002, 1, "Weapon", "Fighting_Text", "180")]
	public void SimpleDialogShowsEachKindOfNotice (Item_Type type, int extra, int num, string child, string sub, string text) {
		// Each case opens a fresh dialog and shows one notice; the text comes from the named
		// child, or its sub-label when sub is given.
		Dialog ().ShowItem (type, extra, num);
		Assert.Equal (text, Notice (child, sub));
	}

	[Fact]
	public void SimpleDialogShowsNothingForAnUnhandledTypeAndCloses () {
		SimpleDialog d = Dialog ();
		// Experience has no notice, so nothing is added under OtherTransform and the dialog has
		// closed after one frame.
		d.ShowItem (Item_Type.Experience, 0, 5);
		Assert.Equal (0, d.OtherTransform.childCount);
		Engine.Step (1 / 30f);
		Assert.Null (HudManager.Instance.GetOpenHud (HudType.PanelSimpleDialog));
	}

	[Theory]
	[InlineData (HudType.PanelTouSu, 2, "UI", 0.6f, true)]
	[InlineData (HudType.PanelSimpleDialog, 820, "DialogUI", 0.5f, false)]
	public void HudBaseTakesItsRowAndAddsTheMask (HudType type, int level, string layer, float alpha, bool maskCloses) {
		// Depth, sorting order and layer come from the window type alone, since both cases use
		// plain BaseWin; pressing the mask closes TouSu but leaves SimpleDialog open.
		Window<BaseWin> (type);
		HudBase hud = Open (type);
		UIPanel panel = hud.GetComponent<UIPanel> ();
		Assert.Equal ((level, level, layer, layer), (panel.depth, panel.sortingOrder, panel.sortingLayerName, hud.hudLevelType.ToString ()));
		Assert.Equal ((hud.Root.transform, alpha), (hud.Mask.transform.parent, hud.Mask.GetComponent<UI2DSprite> ().alpha));
		hud.Mask.GetComponent<UIEventTrigger> ().OnPress (true);
		Assert.Equal (maskCloses, HudManager.Instance.GetOpenHud (type) == null);
	}

	/// <summary>Registers the shop window with a close tween and opens it.</summary>
	static HudBase ShopWithCloseTween (HudDestroyType destroyType) {
		// Window returns the script on Root, so its parent is the prefab root carrying HudBase.
		HudBase prefab = Window<BaseWin> (HudType.PanelShop).transform.parent.GetComponent<HudBase> ();
		prefab.HudDestroyType = destroyType;
		prefab.gameObject.AddComponent<PlayAllTweenerWhenEnable> ();
		Make<TweenScale> ("CloseTween", prefab.transform).tweenGroup = 1;
		return Open (HudType.PanelShop);
	}

	[Theory]
	[InlineData (HudDestroyType.Hide)]
	[InlineData (HudDestroyType.Destroy)]
	public void CloseTweensEndTheWindowAfterOneRealSecond (HudDestroyType destroyType) {
		HudBase hud = ShopWithCloseTween (destroyType);
		// With timeScale 0 the close still finishes between 0.9 and 1.1 s of frames, so it runs on
		// real time; Hide keeps the object, while Destroy makes it compare equal to null through
		// Unity's overloaded equality.
		Time.timeScale = 0;
		HudManager.Instance.CloseHud (HudType.PanelShop);
		Run (0.9f);
		Assert.True (hud.gameObject.activeSelf);
		Run (0.2f);
		Assert.Null (HudManager.Instance.GetOpenHud (HudType.PanelShop));
		Assert.Equal (destroyType == HudDestroyType.Hide, hud != null);
	}

	[Fact]
	public void ReopeningADestroyWindowWhileItClosesKeepsItOpen () {
		HudBase hud = ShopWithCloseTween (HudDestroyType.Destroy);
		// Reopening halfway through the close returns the same HudBase, which is still open after
		// the close time has passed.
		HudManager.Instance.CloseHud (HudType.PanelShop);
		Run (0.5f);
		Assert.Same (hud, Open (HudType.PanelShop));
		Run (2);
		Assert.Same (hud, HudManager.Instance.GetOpenHud (HudType.PanelShop));
	}

	[Fact]
	public void TheWaitingOverlayClosesItselfAfterSixSeconds () {
		Window<LoadingMaskPanel> (HudType.LoadingMask);
		Open (HudType.LoadingMask);
		// Still open at 5.5 s, closed by 6.5 s.
		Run (5.5f);
		Assert.NotNull (HudManager.Instance.GetOpenHud (HudType.LoadingMask));
		Run (1);
		Assert.Null (HudManager.Instance.GetOpenHud (HudType.LoadingMask));
	}

	[Fact]
	public void OpeningClosesOnlyWindowsOfTheSameLayerAndLinksBack () {
		HudType[] types = { HudType.PanelShop, HudType.PanelDialog, HudType.PanelTouSu };
		foreach (HudType type in types)
			Window<BaseWin> (type);
		Open (HudType.PanelShop);
		Open (HudType.PanelDialog);
		// Dialog closed Shop, while TouSu left Dialog open; the link arguments make closing TouSu
		// reopen Shop.
		HudManager.Instance.OpenHud (HudType.PanelTouSu, true, HudType.PanelShop, true);
		Assert.Equal (new[] { false, true, true }, types.Select (t => HudManager.Instance.GetOpenHud (t) != null));
		HudManager.Instance.CloseHud (HudType.PanelTouSu);
		Assert.Equal (new[] { true, true, false }, types.Select (t => HudManager.Instance.GetOpenHud (t) != null));
		// HudType.None has no entry, so opening it throws KeyNotFoundException.
		Assert.Throws<KeyNotFoundException> (() => Open (HudType.None));
	}

	[Fact]
	public void LoadingMaskShowsItsChildAndClosesOnBillingOrRequestFinish () {
		Window<LoadingMaskPanel> (HudType.LoadingMask, "1", "2");
		HudBase hud = Open (HudType.LoadingMask);
		(hud.BaseWin as LoadingMaskPanel).Show ("2");
		Assert.Equal ((false, true), (hud.Root.transform.Find ("1").gameObject.activeSelf, hud.Root.transform.Find ("2").gameObject.activeSelf));
		// Both a started payment and a REQUEST_FINISH broadcast close the open mask.
		PGIAPManager.Pay (new BuyData ());
		Assert.Null (HudManager.Instance.GetOpenHud (HudType.LoadingMask));
		Open (HudType.LoadingMask);
		BroadcastMsg.Instance.Broadcast (MSG_HUD.REQUEST_FINISH.ToString ());
		Assert.Null (HudManager.Instance.GetOpenHud (HudType.LoadingMask));
	}

	[Fact]
	public void MainTouSuFillsTextOneToFiveOnly () {
		string[] names = { "Text1", "Text2", "Text3", "Text4", "Text5", "Note" };
		// Note's preset text must survive opening, showing only Text1 to Text5 are filled from
		// GlobalText.
		Window<MainTouSu> (HudType.PanelTouSu, names).transform.Find ("Note").GetComponent<UILabel> ().text = "keep";
		Transform root = Open (HudType.PanelTouSu).Root.transform;
		Assert.Equal (new[] { GlobalText.TousuText1, GlobalText.TousuText2, GlobalText.TousuText3, GlobalText.TousuText4, GlobalText.TousuText5, "keep" },
			names.Select (n => root.Find (n).GetComponent<UILabel> ().text));
	}

	[Fact]
	public void ExitDialogRefreshesTheSignInDayWhenEnabledAndQuits () {
		// DailyAwardsUI on the Day label refills on enable: saved day 2 shows as day 3, and after
		// saving 4 and toggling the root it shows day 5.
		Transform day = Window<ExitUIControler> (HudType.PanelExit, "Day").transform.Find ("Day");
		day.gameObject.AddComponent<DailyAwardsUI> ().dayLabel = day.GetComponent<UILabel> ();
		GameRunningData.SaveData (Pref_Key.SignInDay.ToString (), 2);
		HudBase hud = Open (HudType.PanelExit);
		UILabel label = hud.Root.transform.Find ("Day").GetComponent<UILabel> ();
		Assert.Equal ("第3天", label.text);
		GameRunningData.SaveData (Pref_Key.SignInDay.ToString (), 4);
		hud.Root.SetActive (false);
		hud.Root.SetActive (true);
		Assert.Equal ("第5天", label.text);
		(hud.BaseWin as ExitUIControler).Exit ();
		Assert.True (Engine.Quit);
	}

	[Fact]
	public void MainButtonKeepsOneActiveTabAndRaisesItsGroupAndId () {
		MainButton[] tabs = Tabs<MainButton> (3);
		// startsActive is read during the first frame, which activates tab 1 and reports (7, 1);
		// clicking tab 2 then reports (7, 2) and swaps the sprite alphas so only tab 2 is active.
		tabs [1].startsActive = true;
		Engine.Step (1 / 30f);
		tabs [2].OnClick ();
		Assert.Equal (new[] { (7, 1), (7, 2) }, clicks);
		Assert.Equal (new[] { false, false, true }, tabs.Select (t => t.mIsActive));
		Assert.Equal (new[] { 0f, 0f, 1f }, tabs.Select (t => t.activeSprite.alpha));
		Assert.Equal (new[] { 1f, 1f, 0f }, tabs.Select (t => t.UNactiveSprite.alpha));
	}

	MainButtonLock LockedTab (int currLevel) {
		DialogPrefab ();
		GameRunningData.Instance.CurrLevel = currLevel;
		MainButtonLock tab = Tabs<MainButtonLock> (1) [0];
		tab.Lock = Child (tab.transform, "Lock").gameObject;
		// The tab unlocks only with stage 3 reached and hero level 5.
		tab.openLevel = 3;
		tab.openHeroLevel = 5;
		Engine.Step (1 / 30f);
		return tab;
	}

	[Fact]
	public void MainButtonLockTipsTheStageFirstAndUnlocksOnLevelUp () {
		// At CurrLevel 1 the stage tip is shown first and the click is refused; after both
		// conditions are met, the LEVEL_UPGRADE broadcast rechecks and hides the lock, so the next
		// click activates the tab and records one click.
		MainButtonLock tab = LockedTab (1);
		Assert.True (tab.Lock.activeSelf);
		tab.OnClick ();
		Assert.Equal (string.Format (GlobalText.UnLockTips, "1-2"), Notice ("Text"));
		Assert.False (tab.mIsActive);
		GameRunningData.Instance.CurrLevel = 3;
		GameRunningData.SaveData (Pref_Key.Player_Level.ToString (), 5);
		BroadcastMsg.Instance.Broadcast (MSG_HUD.LEVEL_UPGRADE.ToString ());
		Assert.False (tab.Lock.activeSelf);
		tab.OnClick ();
		Assert.Equal ((true, 1), (tab.mIsActive, clicks.Count));
	}

	[Fact]
	public void MainButtonLockTipsTheHeroLevelOnceTheStageIsPassed () {
		// The stage is passed but no hero level is saved, so the hero-level tip with 5 is shown
		// instead.
		MainButtonLock tab = LockedTab (3);
		Assert.True (tab.Lock.activeSelf);
		tab.OnClick ();
		Assert.Equal ((string.Format (GlobalText.UnLockTips2, 5), false), (Notice ("Text"), tab.mIsActive));
	}

	[Fact]
	public void SoundsPlayOnceAfterTheirDelayAtTheirVolumeUnlessMutedAndMusicLoops () {
		// The clock is moved to 1 s first, so the click sound's 0.1 s delay puts its single play
		// at 1.1 s at volume 0.3; the muted star sound adds no source, leaving only the music and
		// click sources.
		Engine.Step (1);
		AudioManager.Instance.PlayMusic (AudioManager.BossFilePath, 0.5f);
		AudioManager.PlaySound (AudioManager.ClickFilePath, 0.1f, 0.3f);
		AudioManager.MuteFlag = true;
		AudioManager.PlaySound (AudioManager.StarFilePath);
		AudioSource[] sources = GameObject.Find ("AudioManager").GetComponentsInChildren<AudioSource> ();
		Assert.Equal (2, sources.Length);
		Assert.Equal ((Resources.Load<AudioClip> (AudioManager.ClickFilePath), 0.3f, 1.1f), Assert.Single (sources [1].plays));
		Assert.True (sources [0].loop && sources [0].isPlaying);
		Assert.Equal ((Resources.Load<AudioClip> (AudioManager.BossFilePath), 0.5f), (sources [0].clip, sources [0].volume));
		AudioManager.Instance.PauseMusic (true);
		Assert.False (sources [0].isPlaying);
	}

	[Fact]
	public void MainTownOpensThePanelOfTheTabThatStartsActiveOrIsPressed () {
		Window<BaseWin> (HudType.PanelMap);
		Window<BaseWin> (HudType.PanelShop);
		// MainTownManager opens the panel matching the active tab's ButtonID, and pressing the
		// other tab swaps panels.
		Make<MainTownManager> ("MainTown");
		MainButton[] tabs = Tabs<MainButton> (2);
		tabs [0].ButtonID = (int)MainButton.MainButton_Type.MapUIControler;
		tabs [0].startsActive = true;
		tabs [1].ButtonID = (int)MainButton.MainButton_Type.PanelShopControler;
		Engine.Step (1 / 30f);
		Assert.NotNull (HudManager.Instance.GetOpenHud (HudType.PanelMap));
		tabs [1].OnClick ();
		Assert.NotNull (HudManager.Instance.GetOpenHud (HudType.PanelShop));
		Assert.Null (HudManager.Instance.GetOpenHud (HudType.PanelMap));
	}

	[Fact]
	public void ShopBoxColliderIsOnOnlyWhileTheShopIsOpen () {
		BaseWin shop = Window<BaseWin> (HudType.PanelShop);
		Make<WeaponSimpleBoxClilider> ("Icon", shop.transform).box = shop.transform.Find ("Icon").gameObject.AddComponent<BoxCollider2D> ();
		WeaponSimpleBoxClilider c = Make<WeaponSimpleBoxClilider> ("Box");
		c.box = c.gameObject.AddComponent<BoxCollider2D> ();
		// Toggling the object reruns its enable logic, which sets box.enabled from whether the
		// shop is open.
		bool Reenable () {
			c.gameObject.SetActive (false);
			c.gameObject.SetActive (true);
			return c.box.enabled;
		}
		Assert.False (Reenable ());
		Assert.True (Open (HudType.PanelShop).GetComponentInChildren<WeaponSimpleBoxClilider> ().box.enabled);
		Assert.True (Reenable ());
		HudManager.Instance.CloseHud (HudType.PanelShop);
		Assert.False (Reenable ());
	}
}
