/*
 * Drives the battle HUD and turns the shared SimInput axes into hero actions every frame. Awake
 * publishes the instance through the static Instance property, and the boss bars read
 * attackButtons through it. Update reads the Roll, Fire, Horizontal and Vertical axes and filters
 * them against the hero's state. It then may start a roll and passes fire and direction to the
 * hero. The public methods handle the ammo label, reloading, pausing and the big skill button with
 * its cooldown.
 */
using System;
using UnityEngine;

public class BattleUIController : BaseWin {
	private static BattleUIController _instance;

	public Camera uiCamera;
	public QuestInfo questInfo;
	public GoldLevel_ExtraTime goldLevel_ExtraTime;
	public LifeBar lifeBar;
	public LifeBar partnerLifeBar;
	public LifeBar partner2LifeBar;
	public GameObject partnerLifeBar_empty;
	public GameObject partner2LifeBar_empty;
	public Transform avatar;
	public UILabel level;
	public BossBlood _bossBlood;
	public ScoreCount scoreCount;

	public UILabel AmmoText;
	public RollButton rollButton;
	public DaoButton daoButton;

	public GameObject AttributeRestraint;
	public GameObject heroUI;
	public GameObject otherUI;
	public WeaponButton[] attackButtons;
	public RollButton DaZhao_RollButton;
	/// <summary>
	/// Cooldown in seconds passed to DaZhao_RollButton.StartRoll, both at start and after each use
	/// of the skill.
	/// </summary>
	public float DaZhao_DaoCooldown = 20;

	public float breakCooldown;
	public Transform lootRewardBag;

	public GameObject streetRoot;
	public WeaponJiaBei weaponjiaBei;

	public Zombie nbZombie;

	public static BattleUIController Instance {
		get {
			return _instance;
		}
	}

	void Awake () {
		_instance = this;
	}

	void Start () {
		// During the guide, level 0 hides the restraint panel. Level 1 starts the skill cooldown
		// only once guide zone 30 is in FinishedGuideZoneID, and otherwise hides the
		// DaoSkillButton child. Every other case starts the cooldown.
		if (GameRunningData.Instance.isGuide) {
			if (GameRunningData.Instance.LevelId == 0) {
				AttributeRestraint.SetActive (false);
				heroUI.transform.SetChildActive ();
			} else if (GameRunningData.Instance.LevelId == 1) {
				if (GameRunningData.Instance.FinishedGuideZoneID.Contains (30)) {
					DaZhao_RollButton.StartRoll (DaZhao_DaoCooldown);
				} else
					heroUI.transform.FindChild ("DaoSkillButton").gameObject.SetActive (false);
			} else {
				DaZhao_RollButton.StartRoll (DaZhao_DaoCooldown);
			}
		} else {
			DaZhao_RollButton.StartRoll (DaZhao_DaoCooldown);
		}
		lootRewardBag.SetChildActive ();
	}

	/**
	 * 当前砸击范围最近的怪
	 * */
	public Zombie GetNearBreakZombie () {
		// Only zombies within 10 units horizontally count. Because the test is <=, a later zombie
		// at the same distance replaces an earlier one. Returns null when no zombie qualifies.
		float minDis = 10;
		Zombie zb = null;
		foreach (var z in BattleScene.Instance.currBreakZombie) {
			if (z != null && !z.Dying) {
				Vector3 dis = z.transform.position - BattleScene.Instance.hero.transform.position;
				if (Mathf.Abs (dis.x) <= minDis) {
					zb = z;
					minDis = Mathf.Abs (dis.x);
				}
			}
		}
		return zb;
	}

	public override void OnEnable () {
		base.OnEnable ();
		Broadcast.BroadcastMsg.Instance.AddListener (MSG_HUD.REFRESH_FIGHTING.ToString (), RefreshFighting);
	}

	public override void OnDisable () {
		base.OnDisable ();
		Broadcast.BroadcastMsg.Instance.ReleaseListener (MSG_HUD.REFRESH_FIGHTING.ToString (), RefreshFighting);
	}

	void RefreshFighting () {
		FightingControler.GetAllFighting ();
		FightingControler.ShowChangeDialog ();
	}

	/// <summary>
	/// Update the hero character
	/// </summary>
	void Update () {
		// Once the battle is complete, fire input is forced to zero every frame and no other input
		// is handled.
		if (BattleScene.Instance.isComplete) {
			BattleScene.Instance.GetHero ().HandleFireButton (0, Vector3.zero);
			return;
		}
		
		var hero = BattleScene.Instance.hero as Hero;
		if (!hero.gameObject.activeSelf || hero.Dying || hero.Freezed)
			return;

		if (hero.heroState == HeroState.Breaking) {
			return;
		}
		if (hero.currState.stateID == 2020) {
			return;
		}
		// In guide level 0 the break cooldown stays frozen until guide zone 8 is finished.
		bool guideLocked = GameRunningData.Instance.isGuide && GameRunningData.Instance.LevelId == 0 && !GameRunningData.Instance.FinishedGuideZoneID.Contains (8);

		// An empty currBreakZombie list ends the cooldown at once. While the cooldown is still
		// positive after this frame's subtraction, guide 85 is requested every frame.
		if (!guideLocked && breakCooldown > 0) {
			breakCooldown -= Time.deltaTime;
			if (BattleScene.Instance.currBreakZombie.Count == 0)
				breakCooldown = 0;
			if (breakCooldown > 0) {
				Util.OpenGuide (85);
			}
		}

		float roll = SimInput.GetAxis ("Roll");
		float fire = SimInput.GetAxis ("Fire");
		Vector3 direction = new Vector3 (SimInput.GetAxis ("Horizontal"), SimInput.GetAxis ("Vertical"));
		// Any nonzero axis counts as player input. With autoBattle on, that input switches the
		// hero out of auto mode.
		bool h_v = false;
		if (!direction.Equals (Vector3.zero))
			h_v = true;
		if (fire != 0)
			h_v = true;
		if (roll != 0)
			h_v = true;
		if (h_v && hero.autoBattle) {
			hero.ChangeStateToAuto ();
		}

		// Appearing, knock-back, skill and rolling states ignore input entirely. An auto or melee
		// attack whose _DurationTemp lies strictly between 0 and 0.5 also blocks input. Otherwise
		// new input ends the attack by setting Duration to 0. Without input, an auto attack keeps
		// running, and so does a melee attack with Duration left.
		switch (hero.heroState) {
		case HeroState.Appearing:
			return;
		case HeroState.KnockBacking:
			return;
		case HeroState.DaoSkill:
			return;
		case HeroState.Rolling:
			return;
		default:
			{
				if (hero.heroState == HeroState.AutoAttack || hero.heroState == HeroState.MeleeAttack) {
					if (hero.currState is HeroAutoAttackState) {
						if ((hero.currState as HeroAutoAttackState)._DurationTemp > 0 && (hero.currState as HeroAutoAttackState)._DurationTemp < 0.5f) {
							return;
						}
					} else if (hero.currState is HeroMeleeAttackState) {
						if ((hero.currState as HeroMeleeAttackState)._DurationTemp > 0 && (hero.currState as HeroMeleeAttackState)._DurationTemp < 0.5f) {
							return;
						}
					}
					
					if (h_v) {
						if (hero.heroState == HeroState.AutoAttack) {
							if (hero.currState is HeroAutoAttackState) {
								(hero.currState as HeroAutoAttackState).Duration = 0;
							}
						} else if (hero.currState is HeroMeleeAttackState) {
							(hero.currState as HeroMeleeAttackState).Duration = 0;
						}
					} else {
						if (hero.heroState == HeroState.AutoAttack) {
							return;
						} else if (hero.currState is HeroMeleeAttackState)
							if ((hero.currState as HeroMeleeAttackState).Duration > 0)
								return;
					}
				}
			}
			break;
		}
		
		if (rollButton.IsCanRoll() && roll != 0) {
			hero.ChangeState(HeroState.Rolling);
		}
		hero.HandleFireButton(fire, direction);
		// Roll is consumed here so that one press triggers one roll. Fire and the movement axes
		// are cleared only by ResetSiminput.
		SimInput.SetAxis ("Roll", 0);
	}

	/**
	 * 刷新子弹UI
	 */
	public void RefreshAmmotext () {
		Hero hero = BattleScene.Instance.GetHero ();
		if (hero == null)
			return;
		// A negative capacity hides the label. Zero shows a fixed text with no count. A positive
		// capacity shows owned/capacity, e.g. 3/30.
		int AmmoCapacity = hero.currWeaponData.AmmoCapacity;

		if (AmmoCapacity < 0) {
			AmmoText.gameObject.SetActive (false);
		} else if (AmmoCapacity == 0) {
			AmmoText.gameObject.SetActive (true);
			AmmoText.text = "无限  ";
		} else {
			AmmoText.gameObject.SetActive (true);
			
			int AmmoOwned = hero.weapons [hero.weaponIndex].Ammo;
			AmmoText.text = AmmoOwned + "/" + AmmoCapacity;

			// An empty magazine starts a reload automatically, and hero.changeWeaponAmmo stops a
			// second reload starting while one is running.
			if (AmmoOwned <= 0 && !hero.changeWeaponAmmo) {
				ChangeWeaponAmmo ();
			}

		}
	}
	/**
	 * 换弹夹
	 */
	public void ChangeWeaponAmmo () {
		
		Hero hero = BattleScene.Instance.GetHero ();
		int AmmoCapacity = hero.currWeaponData.AmmoCapacity;
		int AmmoOwned = hero.weapons [hero.weaponIndex].Ammo;

		// The index is captured so the refill goes to the weapon that was reloading, even if the
		// player switches before the callback runs. The label is rewritten only while that weapon
		// is still selected.
		int ammoWeaponId = hero.weaponIndex;

		AudioManager.PlaySound (AudioManager.changeWeaponAmmoSound, 0.1f, 1);

		hero.changeWeaponAmmo = true;
		Transform lifebar = hero.transform.Find ("LifeBar");
		
		// The callback handed to AddExtraPrefab clears the reload flag and refills the captured
		// weapon to full capacity.
		hero.AddExtraPrefab (PoolManager.changeWeaponAmmoPrefab, new Vector3 (0.36f, 0.59f), 0, 2.2f, lifebar, () => {
			hero.changeWeaponAmmo = false;
			hero.weapons [ammoWeaponId].Ammo = AmmoCapacity;
			AmmoOwned = hero.weapons [ammoWeaponId].Ammo;
			if (ammoWeaponId == hero.weaponIndex) {
				AmmoText.text = AmmoOwned + "/" + AmmoCapacity;
			}
		});
	}

	/// <summary>
	/// Time scale saved when pausing, so that resuming restores it, e.g. 0.5 rather than 1.
	/// </summary>
	private float _timeScale;
	public void TogglePause () {
		// Pausing is blocked while the guide panel is open with an active guide step.
		if (HudManager.Instance.GetOpenHud (HudType.PanelGuide) != null &&
			(HudManager.Instance.GetOpenHud (HudType.PanelGuide).BaseWin as GuideUIControler).currGuide != null)
			return;

		AudioManager.PlaySound (AudioManager.ClickFilePath, 0.1f, 1);
		// A time scale of exactly 0 counts as paused, so this call resumes. Any other value
		// pauses.
		if (TimeManager.GetTimeScale () == 0) {
			TimeManager.SetTimeScale (_timeScale);
			HudManager.Instance.CloseHud (HudType.PausePanel);
			AudioManager.Instance.PauseMusic (false);
		} else {
			_timeScale = TimeManager.GetTimeScale ();
			TimeManager.SetTimeScale (0);
			(HudManager.Instance.OpenHud (HudType.PausePanel, hide: false).BaseWin as BattlePausePanelController).Init ();
			CallJavaManager.Instance.ShowBaiduPause ();
			AudioManager.Instance.PauseMusic (true);
		}
	}

	public void OnDaoSkillClick () {
		Hero hero = BattleScene.Instance.GetHero ();
		
		if (!DaZhao_RollButton.IsCanRoll ())
			return;

		// Uses the same state 2020 exclusion as Update. The cooldown restarts only when the skill
		// actually fires.
		if (hero.currState != null && hero.currState.stateID == 2020) {
			return;
		}

		hero.ChangeState (HeroState.DaoSkill);
		DaZhao_RollButton.StartRoll (DaZhao_DaoCooldown);
	}

	public void ResetSiminput () {

		SimInput.SetAxis ("Fire", 0);
		SimInput.SetAxis ("Horizontal", 0);
		SimInput.SetAxis ("Vertical", 0);
	}

	void OnApplicationPause (bool isPause) {
		
		// On resume the game pauses itself only if a hero exists, the battle is not complete and
		// time runs at exactly 1, so an already paused or slowed game is left alone. The camera
		// refresh is broadcast on every resume.
		if (isPause) {
			return;
		} else {
			if (BattleScene.Instance.GetHero () != null &&
				TimeManager.GetTimeScale () == 1 && !BattleScene.Instance.isComplete) {
				TogglePause ();
			}
			Broadcast.BroadcastMsg.Instance.Broadcast (MSG_HUD.REFRESH_CAMERA.ToString ());
		}
	}
}
