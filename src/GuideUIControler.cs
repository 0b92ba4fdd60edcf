using UnityEngine;
using System.Collections.Generic;
using System;
using ZombieWar;
using Broadcast;
public class GuideUIControler : BaseWin {
	List<Transform> srcButton = new List<Transform>();
	List<GuideData> currZoneGuides = new List<GuideData>();
	List<CharacterBattleGuide> characterBattleGuides = new List<CharacterBattleGuide>();

	public Transform CopyButton;
	public Transform Arrow;
	public GameObject Mask;
	public UI2DSprite Bg;
	public Transform GirlSay;
	public GuideData currGuide;
	UILabel girlText;
	UILabel girlName;
	public GameObject borderMask;
	public GameObject sceneMask;
	public GameObject skipButton;
	public PlayAllTweenerWhenEnable bordermask_Top;
	public PlayAllTweenerWhenEnable bordermask_Bottom;
	public int ZoneID;
	public int GuideWhich;
	public CameraGuide cameraGuide;
	public GuideStreetControler guideStreetControler;
	bool canSpace = false;
	float beforeTime = 0;
	float startTime = 0;
	GuideTextTypewriterEffect currTypewriter;
	Transform ArrowT;
	bool mBorderFlag = false;
	Dictionary<float,int > zoneidInThisLevel = new Dictionary<float, int>();	///key:BattleHeroPos,value:ZoneId，在单机战斗中，用于触发部分指引
	List<float> zoneidInThisLevelHeroPos = new List<float>();	///最低到高BattleHeroPos
	string lastMusicPath = string.Empty;

	public bool StartGuideZoneByID(int ZoneID) {
		if (currGuide != null) {///不清楚为什么会调用两次
			return false;
		}
		currZoneGuides.Clear();
		foreach (var d in DataManager.GuideDatas.Objects) {
			if (d.ZoneId == ZoneID) {
				currZoneGuides.Add(d);
			}
		}
		// An empty zone is still recorded as finished, so it is not requested again.
		if (currZoneGuides == null || currZoneGuides.Count == 0) {
			Debug.LogError("Can't find GuideZone:" + ZoneID);
			GameRunningData.Instance.FinishedGuideZoneID.Add(ZoneID);
			CloseGuide();
			return false;
		}
		
		// Steps in a zone run in ascending Id order. Subtraction as the comparer holds as long as
		// Ids stay far from int overflow.
		currZoneGuides.Sort(delegate(GuideData w1, GuideData w2) {
					return w1.Id - w2.Id;
				});
		this.ZoneID = ZoneID;
		GuideWhich = -1;

		mBorderFlag = false;
		borderMask.SetActive(false);
		ShowNextGuide();
		return true;
	}

	void Start () {
		if( BattleScene.Instance != null){
			zoneidInThisLevel.Clear();
			foreach (var d in DataManager.GuideDatas.Objects) {
				// Each zone id is added at most once, keyed by its BattleHeroPos. Two zones with
				// the same BattleHeroPos would make Add throw on the duplicate key.
				if (d.OnlyInBattleLevel == BattleScene.Instance.levelData.Id && !zoneidInThisLevel.ContainsValue( d.ZoneId ) && d.BattleHeroPos > 0) {
					zoneidInThisLevel.Add(d.BattleHeroPos , d.ZoneId );
					zoneidInThisLevelHeroPos.Add(d.BattleHeroPos);
				}
			}
			zoneidInThisLevelHeroPos.Sort();
		}
	}

	void CloseGuide() {
		CopyButton.DestroyAllChild();
		ArrowT = null;
		currTypewriter = null;
		Mask.SetActive(false);
		GirlSay.SetChildActive(string.Empty);
		SetBattleUI(true);
		SetBorderMask(false);
		skipButton.SetActive(false);
	}

	void Update() {
		ShowArrow();

		if( BattleScene.Instance != null ){
			if(currGuide == null){
				//不进行引导，做战斗中的正常检测是否需要指引
				if(zoneidInThisLevelHeroPos.Count > 0){
					// Positions are sorted ascending, so only the first entry can be the next one
					// crossed; each entry fires once and is removed whether or not a zone id was
					// found.
					if(BattleScene.Instance.hero.transform.position.x > zoneidInThisLevelHeroPos[0] ){
						int zoneid;
						if(zoneidInThisLevel.TryGetValue( zoneidInThisLevelHeroPos[0] , out zoneid )){
							Util.OpenGuide(zoneid);
						}
						zoneidInThisLevel.Remove(zoneidInThisLevelHeroPos[0]);
						zoneidInThisLevelHeroPos.RemoveAt(0);
					}
				}
			}else{
				if( BattleScene.Instance.levelData.Id == 0  && !string.IsNullOrEmpty(currGuide.SimInput) && currGuide.SimInput.Contains("Horizontal") ){
					//移动遥感指引时，增加到达关卡终点出现GO按钮
					Broadcast. BroadcastMsg.Instance.Broadcast( MSG_HUD.SHOW_GO.ToString());
				}
			}
		}

		if (currGuide != null && !string.IsNullOrEmpty (currGuide.SimInput)) {
			// SimInput lists axis names separated by commas; moving any one of them completes the
			// step, and all of them are reset to zero so the input does not carry over.
			string[] inputStrs = currGuide.SimInput.Split(new char[]{','});
			foreach (var item in inputStrs) {
				if (SimInput.GetAxis(item) != 0) {
					//移动时需判断不在边缘才置过（暂时定义x=4f），0255章修改为3.6
					if(currGuide.SimInput.Contains("Horizontal")){
						// A horizontal-move step only completes once the hero is past x = 3.6, so
						// nudging the stick near the left edge does not skip it.
						if(BattleScene.Instance.hero.transform.position.x < 3.6f){
							return;
						}
					}
					foreach (var item2 in inputStrs) {
						SimInput.SetAxis(item2,0f);
					}
					ShowGuideOver();
					return;
				}
			}
		}
		// canSpace gives edge detection: holding Space completes only one step, and the key must
		// be released before it can complete another.
		if (Input.GetKey (KeyCode.Space) && currGuide != null) {
			if (canSpace) {
				ShowGuideOver ();
			}
			canSpace = false;
		} else {
			canSpace = true;
		}
	}

	public void ShowNextGuide ( bool isSkip = false) {
		GuideWhich++;
		// GuideWhich starts at -1 after StartGuideZoneByID, so the first call shows index 0;
		// calling past the last entry throws because there is no bounds check here.
		currGuide = currZoneGuides[GuideWhich];
		if (BattleScene.Instance != null && BattleScene.Instance.levelData.Id > 0 && GuideWhich < currZoneGuides.Count - 1) {
			skipButton.SetActive(currGuide.TouchScreen);
		} else {
			skipButton.SetActive(false);
		}
		if (string.IsNullOrEmpty(currGuide.MusicPath)) {
			if (!string.IsNullOrEmpty(lastMusicPath)) {
				AudioManager.Instance.PlayMusic(lastMusicPath , 0);
				lastMusicPath = string.Empty;
			}
		} else {
			if (string.IsNullOrEmpty(lastMusicPath)) {
				lastMusicPath = AudioManager.Instance.currMusicPath;
			}
			AudioManager.Instance.PlayMusic(currGuide.MusicPath , 0);
		}
		// The zone is marked finished and saved as soon as its last step is shown, not when it is
		// dismissed, so a player who quits on the last step will not see the zone again.
		if (currZoneGuides.Count <= GuideWhich + 1) {
			GameRunningData.Instance.FinishedGuideZoneID.Add(ZoneID);
			GameRunningData.Save();
		}

		startTime = Time.realtimeSinceStartup;//有了startDelayTime后，可以防止刚进界面就出现触摸继续的指引

		Mask.SetActive(true);
		CopyButton.DestroyAllChild();
		// Remember the current time scale before any step can set it to zero, so ShowGuideOver can
		// restore it; a step with TimeScale 0 followed by another such step records 0 here.
		beforeTime = TimeManager.GetTimeScale();

		// A skip passes isSkip so delayed steps show at once; otherwise Show runs after
		// StartDelayTime with a near-transparent background in the meantime.
		CancelInvoke("Show");
		if (currGuide.StartDelayTime > 0 && !isSkip) {
			Bg.color = new Color(1, 1, 1, 0.04f);
			GirlSay.SetChildActive(string.Empty);
			Invoke("Show",currGuide.StartDelayTime);
		} else {
			Show();
		}
	}
	void Show(){
		sceneMask.SetActive(false);
		if (currGuide == null) {
			CloseGuide();
			return;
		}

		GuideBreak_SetBtnMask();

		bool SetBorderMask_Flag = true;
		if(BattleScene.Instance == null){
			SetBorderMask_Flag = false;//非战斗关卡，引导遮罩在520.3（防止边框）和520.4（防止闪烁）之间选择
		}
		SetBattleUI(false);
		if ( guideStreetControler != null && guideStreetControler.guideFinishId == currGuide.Id) {
			guideStreetControler.Guide_Disable();
			guideStreetControler = null;
		}
		Bg.color = new Color(1, 1, 1, 0.4f);

		if (!string.IsNullOrEmpty(currGuide.CopyButton)) {
			string[] buttons = currGuide.CopyButton.Split(new char[]{','});
			foreach (var item in buttons) {
				
				if(string.IsNullOrEmpty(item)){
					ArrowT = null;
					continue;
				}
				// Each entry is looked up in order: a name starting with "Prefab" is borrowed from
				// the pool, a child path under this UI is copied as a highlighted button, and a
				// BlackTransitions object is moved under CopyButton.
				var tar = transform.Find(item);
				if(item.StartsWith("Prefab")){
					var obj =  PoolManager.Instance.BorrowResource(item).transform;
					var streetControler = obj.GetComponent<GuideStreetControler>();
					if(streetControler == null){
						CopyButton.AttachChild(obj , true);
						obj.localPosition = Vector3.zero;
						obj.localEulerAngles = Vector3.zero;
						obj.localScale = Vector3.one;
					}else{
						var camPos = CameraManager.Instance.Camera.transform.position;
						obj.position = new Vector3(camPos.x,camPos.y,0);
						guideStreetControler = streetControler;
						guideStreetControler.Guide_Enable(currGuide.ReturnBattleGuideId);
					}
					
				}else if (tar != null) { ///tar!=null指需要指引的button在UI层级上
					SetBattleUI(true);
					CopyButtonGameObject(tar);
					// Highlighting a real UI button turns off the border mask and brings back the
					// battle UI so the copied button sits over the live controls.
					SetBorderMask_Flag = false;
					sceneMask.SetActive(true);
				}else if(item.Contains("BlackTransitions")){
					//这里需要 Order in Layer 为 150并和 背景对话（150.3）箭头（150.4） 同一Layer图层
					Transform btn = GameObject.Find("BlackTransitions").transform;
					CopyButton.AttachChild(btn , true);
					btn.localPosition = Vector3.zero;
					btn.localEulerAngles = Vector3.zero;
					btn.localScale = Vector3.one;
				}else{
					Debug.LogError(currGuide.CopyButton + " is not find!!!");
					// When the named button cannot be found, the step falls back to
					// tap-to-continue so the player is not left stuck.
					currGuide.TouchScreen = true;
				}
			}
			// The original buttons are hidden while their copies are shown; ShowGuideOver turns
			// them back on.
			foreach (var item in srcButton) {
				item.gameObject.SetActive(false); 
			}
		} else {
			ArrowT = null;
		}

		if (!string.IsNullOrEmpty(currGuide.Text)) {
			sceneMask.SetActive(true);
			var girl = GirlSay.SetChildActive(currGuide.DialogType);
			for (int i = 0 ; i < girl.childCount ; i++) {
				var child = girl.GetChild(i);
				if (child.name.Equals("GirlText")) {
					girlText = child.GetComponent<UILabel>();
					girlText.text = string.Empty;
					var typewrit = child.GetComponent<GuideTextTypewriterEffect>();
					currTypewriter = typewrit;
					typewrit.enabled = true;
					typewrit.Reset(currGuide.Text);
				} else if (child.name.Equals("GirlNme")) {
					girlName = child.GetComponent<UILabel>();
					girlName.text = currGuide.NPCName;
				} else if (child.name.Equals("NPC")) {
					var npc = child.SetChildActive(currGuide.NPCGameObject);
					if(!string.IsNullOrEmpty(currGuide.NPCGameObject)){
						if(npc == null){
							npc = PoolManager.Instance.BorrowResource("Prefab/Guide/NPCHead/"+ currGuide.NPCGameObject).transform;
						}
						child.AttachChild(npc , true);
						npc.localPosition = Vector3.zero;
					}
				}else if (child.name.Equals("NPC2")) {
					var npc = child.SetChildActive(currGuide.NPC2GameObject);
					if(!string.IsNullOrEmpty(currGuide.NPC2GameObject)){
						if(npc == null){
							npc = PoolManager.Instance.BorrowResource("Prefab/Guide/NPCHead/"+ currGuide.NPC2GameObject).transform;
						}
						child.AttachChild(npc.transform , true);
						npc.transform.localPosition = Vector3.zero;
						var pics = npc.GetComponentsInChildren<UI2DSprite>();
						foreach (var pic in pics) {
							pic.color = new Color(0.4f,0.4f,0.4f);
						}
					}
				}else if (child.name.Equals("CenterBG")) {
					// Example: a 10-character text gives (10 + 2) * 30 = 360 pixels of background
					// width.
					var width = (currGuide.Text.Length+2) * 30;// 30是一个汉字的宽度，2是两个空位，文字可能小于标准文本的大小，而导致字很大，出现背景没包含文字的问题
					child.GetComponent<UI2DSprite>().width = width;
				}
			}
			girl.localPosition = new Vector3 (currGuide.NPCPositionX, currGuide.NPCPositionY);
		} else {
			GirlSay.SetChildActive(string.Empty);
		}
		SetBorderMask(SetBorderMask_Flag);
		AudioManager.PlaySound(currGuide.SoundPath);

		// Only a time scale of 0 is applied; any other value in the data leaves time running as it
		// was.
		if (currGuide.TimeScale == 0) {
			TimeManager.SetTimeScale(currGuide.TimeScale);
		}
		if (BattleScene.Instance != null) {
			StartCoroutine (BattleHero(currGuide.BattleHeroState));
		}

		if(!string.IsNullOrEmpty( currGuide.GuideCharacterId ) ) {
			var ids = Util.GetIntArrayFromString(currGuide.GuideCharacterId,',');
			foreach (var item in ids) {
				var guideCharacterData = DataManager.GuideCharacterDatas.GetObject(item);
				if(guideCharacterData == null){
					Debug.LogError("The characterId in guideData is Wrong:currGuide.id="+currGuide.Id);
				}else{
					SpawnCharacter(guideCharacterData);
				}
			}
		}
		GuideCamera(currGuide.GuideCameraId);
	}

	public void ShowGuideOver() {
		if (currGuide == null) {
			return;
		}
		// ShowGuideOver, ShowZoneGuideOver and SkipToGuide all start the same way: show the hidden
		// source buttons again, optionally fire their click handlers, and restore the time scale.
		if (srcButton != null && srcButton.Count > 0) {
			foreach (var item in srcButton) {
				item.gameObject.SetActive(true);
				if (currGuide.SrcButtonTouch) {
					if (item.GetComponent<UIButton> () != null) {
						EventDelegate.Execute (item.GetComponent<UIButton> ().onClick);
					}
					if (item.GetComponent<MainButton>() != null) {
						item.GetComponent<MainButton> ().OnClick();
					}
				}
			}
			srcButton.Clear ();
		}
		if (currGuide.TimeScale == 0) {
			TimeManager.SetTimeScale(beforeTime);
		}
		if (currZoneGuides.Count <= GuideWhich + 1) {
			// The link id is read before currGuide is cleared, because CloseGuide and the
			// broadcasts run first and the next zone can only start once currGuide is null.
			int linkId = currGuide.LinkNextGuide;
			// -100 in LevelEnd means no BATTLE_COMPLETE should be sent when this zone ends.
			if (currGuide.LevelEnd != -100) {
				BroadcastMsg.Instance.Broadcast (MSG_HUD.BATTLE_COMPLETE.ToString ());
			}
			BroadcastMsg.Instance.Broadcast<int> (MSG_HUD.GUIDE_OVER.ToString (), currGuide.ZoneId);
			currGuide = null;
			CloseGuide();
			if (linkId > 0) {
				Util.OpenGuide(linkId);
			}

		} else {
			ShowNextGuide();
		}
	}

	public void ShowZoneGuideOver() {
		if (currGuide == null) {
			return;
		}
		if (srcButton != null && srcButton.Count > 0) {
			foreach (var item in srcButton) {
				item.gameObject.SetActive(true);
				if (currGuide.SrcButtonTouch) {
					if (item.GetComponent<UIButton> () != null) {
						EventDelegate.Execute (item.GetComponent<UIButton> ().onClick);
					}
					if (item.GetComponent<MainButton>() != null) {
						item.GetComponent<MainButton> ().OnClick();
					}
				}
			}
			srcButton.Clear ();
		}
		if (currGuide.TimeScale == 0) {
			TimeManager.SetTimeScale(beforeTime);
		}
		currZoneGuides.Clear();
		if (currGuide.LevelEnd != -100) {
			BroadcastMsg.Instance.Broadcast (MSG_HUD.BATTLE_COMPLETE.ToString ());
		}
		if(currGuide.LevelStart >= 0 && GameRunningData.Instance.LevelId > 0){
			BroadcastMsg.Instance.Broadcast<int> (MSG_HUD.GUIDE_LEVELSTART_OVER.ToString (),BattleScene.Instance.hero.id);
		}
		BroadcastMsg.Instance.Broadcast<int> (MSG_HUD.GUIDE_OVER.ToString (), currGuide.ZoneId);
		currGuide = null;
		CloseGuide();

	}
	///跳过动画，调用--
	public void SkipToGuide(int index) {
		if (currGuide == null) {
			return;
		}
		if (srcButton != null && srcButton.Count > 0) {
			foreach (var item in srcButton) {
				item.gameObject.SetActive(true);
				if (currGuide.SrcButtonTouch) {
					if (item.GetComponent<UIButton> () != null) {
						EventDelegate.Execute (item.GetComponent<UIButton> ().onClick);
					}
					if (item.GetComponent<MainButton>() != null) {
						item.GetComponent<MainButton> ().OnClick();
					}
				}
			}
			srcButton.Clear ();
		}
		if (currGuide.TimeScale == 0) {
			TimeManager.SetTimeScale(beforeTime);
		}

		// index is treated as the step just before the one to show, since ShowNextGuide increments
		// first.
		GuideWhich = index;
		if (currZoneGuides.Count <= GuideWhich + 1) {
			if (currGuide.LevelEnd != -100) {
				BroadcastMsg.Instance.Broadcast (MSG_HUD.BATTLE_COMPLETE.ToString ());
			}
			if(currGuide.LevelStart >= 0 && GameRunningData.Instance.LevelId > 0){
				BroadcastMsg.Instance.Broadcast<int> (MSG_HUD.GUIDE_LEVELSTART_OVER.ToString (),BattleScene.Instance.hero.id);
			}
			BroadcastMsg.Instance.Broadcast<int> (MSG_HUD.GUIDE_OVER.ToString (), currGuide.ZoneId);
			currGuide = null;
			CloseGuide();
		} else {
			ShowNextGuide();
		}
	}

	void CopyButtonGameObject(Transform _srcButton) {
		_srcButton.gameObject.SetActive(true);
		srcButton.Add (_srcButton);

		var copy = GameObject.Instantiate (_srcButton);
		CopyButton.AttachChild(copy , true);
		copy.position = _srcButton.position;
		copy.rotation = _srcButton.rotation;
		copy.localScale = _srcButton.localScale;
		copy.name = _srcButton.name;
		var bt = copy.gameObject.GetComponentInChildren<UIButton>();
		// A copy with no button only gets one added when the step is not tap-to-continue; the
		// added handler ends the step when the copy is clicked.
		if (bt == null && !currGuide.TouchScreen) {
			bt = NGUITools.AddMissingComponent<UIButton>(copy.gameObject);
		}
		if (bt != null) {
			EventDelegate.Add(bt.onClick, new EventDelegate(this, "ShowGuideOver"));
		}
		ArrowT = copy;
	}

	public void OnClick() {
		// The first tap finishes the typewriter text; only a later tap can move on to the next
		// step.
		if (currTypewriter != null && currTypewriter.isActive) {
			currTypewriter.Finish();
			return;
		}
		// Taps are ignored until both the start delay and the touch delay have passed since the
		// step began, counted in real time so a paused time scale does not stretch them.
		if(Time.realtimeSinceStartup - startTime < currGuide.TouchScreenDelayTime + currGuide.StartDelayTime){///防止刚进界面就出现触摸继续的指引
			return;
		}
		if (currGuide.TouchScreen) {
			ShowGuideOver();
		}
	}

	void ShowArrow() {
		if (ArrowT != null) {
			Arrow.position = ArrowT.position;
			if (currGuide != null) {
				// UseButtonPos treats the offset as relative to the target; otherwise the offset
				// replaces the position.
				if (currGuide.UseButtonPos) {
					Arrow.localPosition += new Vector3(currGuide.ShowArrowOffsetX,currGuide.ShowArrowOffsetY);
				} else {
					Arrow.localPosition = new Vector3(currGuide.ShowArrowOffsetX,currGuide.ShowArrowOffsetY);
				}
				Arrow.localEulerAngles = new Vector3(0,0,currGuide.ArrowEulerAngles);
				var finger = Arrow.FindChild("FingerAnim");
				if (finger != null) {
					finger.gameObject.SetActive(currGuide.ShowFinger);
				}
				var arrow = Arrow.FindChild("ArrowChild");
				if (arrow != null) {
					arrow.gameObject.SetActive(currGuide.ShowArrow);
				}
			}
		} else {
			// With no target the arrow is moved far off screen instead of being disabled.
			Arrow.position = new Vector3(10000,10000);
		}
	}

	void SpawnCharacter(GuideCharacterData guideCharacterData){
			Transform spawnRoot = null;
			Character character = null;
			if (!guideCharacterData.IsHero) {
				ZombieData zombieData = DataManager.Zombies.GetObject(guideCharacterData.CharacterId);
				var characterObject = PoolManager.Instance.BorrowResource(zombieData.PrefabPath);
				character = characterObject.GetComponent<Character>();
				if (character != null && character is Zombie) {
					character.id = zombieData.Id;
					((Zombie)character).attackMode = ZombieAttackMode.Attacking;
					character.Init(PoolManager.Instance._resourcePool[zombieData.PrefabPath]);
					character.Flipped = guideCharacterData.Flipped;
				}
				spawnRoot = characterObject.transform;
			} else {
				HeroData heroData = DataManager.GetBaseHeroData(guideCharacterData.CharacterId);
				var characterObject = PoolManager.Instance.BorrowResource(heroData.PrefabPath);
				character = characterObject.GetComponent<Character>();

				BattleWeapon bw = null;
				bool isHaveWeapon = false;
				if(guideCharacterData.CharacterWeaponId > 0){
					bw = new BattleWeapon (){ WeaponId = guideCharacterData.CharacterWeaponId};
					isHaveWeapon = true;
				}
				// Guide heroes carry at most the one configured weapon, in slot 0; empty slots are
				// skipped so weapons are packed from index 0.
				var bws = new BattleWeapon[3]{bw,null,null};
				character.id = heroData.Id;
				character.Init(null);
				if (character is Hero) {
					Hero hero = character as Hero;
					hero.weaponMount.DestroyAllChild();
					hero.weaponIndex = -1;
					hero.weapons = new BattleWeapon[3];
					int weaponIndex = 0;
					for (int i = 0; i < bws.Length; i++) {
						var w = bws[i];
						if (w != null && w.WeaponId != 0) {
							WeaponData weaponData = DataManager.GetBaseWeaponData(w.WeaponId);
							hero.weapons[weaponIndex] = new BattleWeapon (){WeaponId = w.WeaponId,Ammo = weaponData.AmmoCapacity,AmmoBox = 1 };
							if (hero.weaponIndex < 0) {
								hero.weaponIndex = weaponIndex;
							}
							weaponIndex++;
						}
					}
					
					if (isHaveWeapon) {
						hero.UpdateWeapon(null);
					}
				}
				spawnRoot = characterObject.transform;
				character.Flipped = guideCharacterData.Flipped;
			}
			character.lifeBar.gameObject.SetActive(false);
		
		spawnRoot.position = new Vector3(guideCharacterData.SpawnX,guideCharacterData.SpawnY);

		var anim = spawnRoot.gameObject.GetComponent<CharacterAnimGuide>();
		if (anim == null) {
			anim = spawnRoot.gameObject.AddComponent<CharacterAnimGuide>();
		}
		anim.Init(character , guideCharacterData.State , guideCharacterData.StateTrigger);
	}


	System.Collections.IEnumerator BattleHero (int battleHeroState , GuideData guideData = null) {
		//BattleHeroState（范围（-1~1）：-1表示角色静止，0表示播放动画&关闭怪物，1解除上一个状态 ）
		if (battleHeroState == 0) {
			// State 0 only waits one frame and then does nothing else.
			yield return null;
		}
		if (guideData == null) {
			guideData = currGuide;
		}
		var hero = BattleScene.Instance.hero;
		var partners = BattleScene.Instance.partner;
		if (battleHeroState == -1) {
			// Step Id 1 freezes at once; other steps wait 0.5 seconds scaled by the current time
			// scale.
			float timeYield = guideData.Id == 1?0f:0.5f * TimeManager.GetTimeScale();
			yield return new WaitForSeconds(timeYield);//新手1引导结束后，怪物过快生成，分别引发：副官、僵尸的DoIdle，被链接到Hero身上，播放IdleAnim
			// Guide components are added only once, so a repeated freeze state does not stack
			// them; state 1 removes them and clears the list.
			if (characterBattleGuides.Count == 0) {
				if (hero != null && !hero.Dying && hero.gameObject.activeSelf) {
					var battleGuide = hero.gameObject.AddComponent<CharacterBattleGuide>();
					characterBattleGuides.Add(battleGuide);
					battleGuide.GuideMode_Enable(hero);
				}
				foreach (var item in partners) {
				if (item != null && !item.Dying && item.gameObject.activeSelf) {
					var battleGuide = item.gameObject.AddComponent<CharacterBattleGuide>();
					characterBattleGuides.Add(battleGuide);
					battleGuide.GuideMode_Enable(item);
				}
				}
			}

			BattleScene.Instance.enemiesRoot.gameObject.SetActive(false);
		} else if (battleHeroState == 1) {
			yield return new WaitForSeconds(0.5f);

			foreach (var battleGuide in characterBattleGuides) {
				battleGuide.GuideMode_Diable();
			}
			characterBattleGuides.Clear();

			BattleScene.Instance.enemiesRoot.gameObject.SetActive(true);
		}
	}

	public void GuideCamera(int guideCameraId){
		if(guideCameraId > 0){
			if(cameraGuide == null){
				cameraGuide = CameraManager.Instance.gameObject.GetComponent<CameraGuide>();
				if(cameraGuide == null){
					cameraGuide = CameraManager.Instance.gameObject.AddComponent<CameraGuide>();
				}
			}
			cameraGuide.Guide_Enable();
			var cameraData = DataManager.GuideCameraDatas.GetObject(guideCameraId);
			if(cameraData.CF_Active){
				var rangXArr = Util.GetFloatArrayFromString(cameraData.CF_RangeX,',');
				// CF_RangeX must hold exactly two numbers, a min and a max; otherwise the camera
				// guide is left enabled with no follow setup.
				if(rangXArr.Length != 2){
					Debug.LogError("The length of rangXArr is Wrong!GuideCameraData.id="+cameraData.Id);
					return ;
				}
				Vector2 rangX = new Vector2(rangXArr[0],rangXArr[1]);
				cameraGuide.CameraFollow_InitGuide(rangX,cameraData.CF_Now ,cameraData.AutoNextGuide);
			}else{
				cameraGuide.CameraFollow_ReturnBattleState(cameraData.AutoNextGuide);
			}
		}
	}
	///如果遇到副官需遮挡的，可以在外部添加promptGuide组件，实现遮挡效果（目前UI界限选择的为_guide，需要遮挡似乎只能实现在UI界面）
	void SetBattleUI(bool show){
		if(BattleUIController.Instance != null){
			BattleUIController.Instance.heroUI.SetActive(show);
			BattleUIController.Instance.otherUI.SetActive(show);
			BattleUIController.Instance.ResetSiminput();			
		}
	}

	void SetBorderMask(bool show) {
		// mBorderFlag keeps the open and close tweens from replaying when the state has not
		// changed.
		if(show && !mBorderFlag ){
			borderMask.SetActive(show);
			bordermask_Top.Play( 4 );
			bordermask_Bottom.Play( 4 );
			mBorderFlag = true;
		}else if (!show && mBorderFlag ){
			bordermask_Top.Play( 5 );
			bordermask_Bottom.Play( 5 );
			mBorderFlag = false;
		}
	}

	public void SkipGuide() {
		if (currGuide == null) {
			return;
		}
		///防止无新手动画开启的60级战斗（如60.21-60.24不cleanup）引导没有关闭的情况发生
		if (GuideWhich < currZoneGuides.Count - 1 ) {
			Broadcast. BroadcastMsg.Instance.Broadcast( MSG_HUD.GUIDE_SKIP.ToString());
		}
		// Skipping moves through the remaining steps until one needs a real button, which is still
		// shown so the player must press it.
		while (GuideWhich < currZoneGuides.Count - 1 ) {////新手第5个副本跳过的特殊处理，需要刨除需要按按钮的，在进相机指引前的跳过
			var nextGuide = currZoneGuides[GuideWhich + 1];
			var huntButton_Flag = false;
			var blackTransitions_Flag = false;
			string[] buttons = nextGuide.CopyButton.Split(new char[]{','});
			foreach (var item in buttons) {
				if(item.Contains("BlackTransitions")){
					blackTransitions_Flag = true;
				}else if(!string.IsNullOrEmpty(item) && !item.StartsWith("Prefab")){
					huntButton_Flag = true;
				}
			}
			// Time is set back to normal before each skipped step because a skipped step may have
			// paused it.
			TimeManager.SetTimeScale(1f);
			ShowNextGuide(true);//因为播放动画不能生成怪物
			if(huntButton_Flag){
				break;
			}
			if(GuideWhich == currZoneGuides.Count - 1 && !blackTransitions_Flag){
				ShowGuideOver();
			}
			if (cameraGuide != null && !blackTransitions_Flag) {
				cameraGuide.autoNExtGuide = false;
			}
			if(huntButton_Flag){
				break;
			}
		}
		skipButton.SetActive(false);
	}

	public void GuideBreak_SetBtnMask(){
		// Zones 8, 90 and 85 each set a fixed lock on the first attack button and the dao button.
		if(currGuide.ZoneId == 8){
			BattleUIController.Instance.attackButtons[0].SetLock(false);
			BattleUIController.Instance.daoButton.SetLock(true);
		}else if(currGuide.ZoneId == 90){
			BattleUIController.Instance.attackButtons[0].SetLock(true);
			BattleUIController.Instance.daoButton.SetLock(false);
		}else if(currGuide.ZoneId == 85){
			BattleUIController.Instance.attackButtons[0].SetLock(false);
			BattleUIController.Instance.daoButton.SetLock(false);
		}
	}
}
