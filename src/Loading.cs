/*
 * Runs the loading screen for a scene change. It gathers the asset paths the target scene needs,
 * loads them one per frame into PoolManager's lists or through AudioManager, and loads the CSV
 * data. It then loads the scene asynchronously and lets it activate only once the bar reaches 100.
 * ApplicationLoadLevel is the entry point: it starts the StartLoadingAnim coroutine, which calls
 * GetAllPreloadPath to fill the three path lists through AddDestroyPrefabPath and
 * AddDestroySoundPath. The bar is split in two: the preload phase fills a capped share and the
 * async scene load fills the rest, while Update runs a real-time countdown that the coroutine
 * reads as a timeout and also rotates the tip text.
 */
using UnityEngine;
using System.Collections;
using Game;
using System;
using System.Collections.Generic;


public class Loading : BaseWin
{
	public UILabel loadingAnimLable;
	public UISlider _uislider;

	/// <summary>
	/// Its children are the candidate background pictures; Awake passes a random index from 0 to 2
	/// to SetChildActive on it.
	/// </summary>
	public Transform loadingPic;
	/// <summary>
	/// Countdown to the next tip refresh, reset to mChangeTipTime (10 seconds) whenever it reaches
	/// zero.
	/// </summary>
	float mChangeTipTimeTemp;
    /// <summary>
    /// Real-time countdown shared with StartLoadingAnim, which reads it as the scene-load timeout;
    /// Update lowers it every frame.
    /// </summary>
    float currentShowTime = 10;
	float mChangeTipTime = 10;

    private void Awake()
    {
        _uislider.value = 0;
        // A huge countdown stands for "no timeout yet"; the scene load sets the real budget of 5
        // seconds.
        currentShowTime = 1000000;
		mChangeTipTimeTemp = mChangeTipTime;
		loadingPic.SetChildActive(UnityEngine.Random.Range(0,3));
    }

    private void Update()
    {
        // RealTime.deltaTime ignores Time.timeScale, so both countdowns keep running even when the
        // game is paused.
        currentShowTime -= RealTime.deltaTime;
		mChangeTipTimeTemp -= RealTime.deltaTime;
		// Every 10 seconds the tip label is refreshed from GlobalText.TipsText and the time scale
		// is forced back to 1 if something changed it.
		if(mChangeTipTimeTemp<=0){
			mChangeTipTimeTemp = mChangeTipTime;
			loadingAnimLable.text = "TIPS:" +  GlobalText.TipsText;
			if(TimeManager.GetTimeScale()!=1)
			{
				TimeManager.SetTimeScale(1);
			}
		}

    }

    /// <summary>
    /// The time scale is reset before the coroutine starts because WaitForSeconds counts scaled
    /// time, so the coroutine's first wait depends on a non-zero time scale.
    /// </summary>
    public void ApplicationLoadLevel(SceneName sceneName)
    {
        AudioManager.Instance.PauseMusic(true);
        // MuteFlag stays set for the whole load and is cleared only just before the scene is
        // allowed to activate.
        AudioManager.MuteFlag = true;
		loadingAnimLable.text = "TIPS:" + GlobalText.TipsText;
        TimeManager.SetTimeScale(1);
        StartCoroutine(StartLoadingAnim(sceneName));
    }

    /// <summary>
    /// Maps a 0 to 100 integer onto the slider's 0 to 1 range; for example 45 becomes 0.45.
    /// </summary>
    void SetLoadingPercentage(int displayProgress)
    {
        _uislider.value = (displayProgress / 100.0f);
    }

    IEnumerator StartLoadingAnim(SceneName sceneName)
    {
        yield return new WaitForSeconds(0.1f);
        GetAllPreloadPath(sceneName);

        // Total preload work, used only to size the per-asset step of the bar.
        int allShouldLoad = destroyPrefabPath.Count + dontDestroyPrefabPath.Count+dontDestroySoundPath.Count;
        int loadPercent = 0;
        // The preload share is two percent per asset below 50 assets, one percent per asset from
        // 50 on, and never more than 95. Examples: 30 assets give 60 with a step (oneTime) of 2,
        // 80 give 80 with a step of 1, and 120 give 95 with a step of about 0.79.
        if (allShouldLoad < 50)
        {
            loadPercent = allShouldLoad * 2;
        }
        else
        {
            loadPercent = allShouldLoad;
        }
        if (loadPercent >= 95)
        {
            loadPercent = 95;
        }
        // With no assets the three loops never run, so this step is never used.
        float oneTime = loadPercent * 1.0f / allShouldLoad;
        // From here on allShouldLoad counts the assets loaded so far.
        allShouldLoad = 0;
        // Only the scene-scoped list is emptied; dontDestroyPrefab keeps whatever earlier loads
        // added.
        PoolManager.Instance.destroyPrefab.Clear();
        for (int i = 0; i < destroyPrefabPath.Count; i++)
        {
            Util.ShowTime(string.Empty);
            string path = destroyPrefabPath[i];
            if (string.IsNullOrEmpty(path))
                continue;
            GameObject prefab = Resources.Load<GameObject>(path);
            // A prefab is added only if neither pool list holds it yet, so an asset already kept
            // across scenes is not listed a second time.
            if (!(PoolManager.Instance.destroyPrefab.Contains(prefab) || PoolManager.Instance.dontDestroyPrefab.Contains(prefab)))
            {
                PoolManager.Instance.destroyPrefab.Add(prefab);
            }
            allShouldLoad++;
            SetLoadingPercentage((int)(oneTime * allShouldLoad));
            Util.ShowTime(path);
            // Yielding after each asset spreads the loads over frames, so the slider updates
            // between them.
            yield return new WaitForEndOfFrame(); 
        }
        for (int i = 0; i < dontDestroyPrefabPath.Count; i++)
        {
            Util.ShowTime(string.Empty);
            string path = dontDestroyPrefabPath[i];
            // This list is filled straight from preload rows, so empty entries can reach here;
            // skipped entries do not advance the counter, so the bar can end this phase below
            // loadPercent.
            if (string.IsNullOrEmpty(path))
                continue;
            GameObject prefab = Resources.Load<GameObject>(path);
            // Checked only against the persistent list, so a prefab already in destroyPrefab can
            // be added here as well.
            if (!PoolManager.Instance.dontDestroyPrefab.Contains(prefab))
            {
                PoolManager.Instance.dontDestroyPrefab.Add(prefab);
            }
            allShouldLoad++;
            SetLoadingPercentage((int)(oneTime * allShouldLoad));
            Util.ShowTime(path);
            yield return new WaitForEndOfFrame();
        }
		// Sound paths need no empty check, because AddDestroySoundPath only lists non-empty paths
		// that AudioManager.AudioClipPool does not hold yet.
		for (int i = 0; i < dontDestroySoundPath.Count; i++) {
			Util.ShowTime (string.Empty);
			string path = dontDestroySoundPath [i];
			AudioManager.InitSound (path);
			allShouldLoad++;
			SetLoadingPercentage ((int)(oneTime * allShouldLoad));
			Util.ShowTime (path);
			yield return new WaitForEndOfFrame ();
		}
		// CSV tables are loaded after the assets and before the scene load starts.
		DataManager.LoadAllCsv();
       
        Util.saveFileName = "已进入" + sceneName;

        // The scene phase counts up from loadPercent even when skipped entries left the bar lower,
        // so the bar can jump here.
        int displayProgress = loadPercent;
        int toProgress = loadPercent;

        // start loading
        // Gives the async scene load about 5 seconds of real time before the wait loop gives up
        // and fills the bar anyway.
        currentShowTime = 5;
        AsyncOperation op = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneName.ToString());
        // Unity holds progress at 0.9 while activation is off, which is why the loop below waits
        // for 0.9 and not 1.
        op.allowSceneActivation = false;

        while (op.progress < 0.9f)
        {
            // On timeout the countdown goes back to the large idle value and the bar is filled to
            // 100 anyway.
            if (currentShowTime < 0)
            {
                currentShowTime = 1000000;
                break;
            }
            // Maps scene progress onto the remaining share: with loadPercent 60 and progress 0.5
            // the target is 60 + 0.5 × 40 = 80.
            toProgress = loadPercent + (int)(op.progress * (100 - loadPercent));
            // The bar climbs one percent per frame toward the target, so it never jumps even when
            // progress does.
            while (displayProgress < toProgress)
            {
                ++displayProgress;
                SetLoadingPercentage(displayProgress);
                yield return new WaitForEndOfFrame();
            }
            yield return new WaitForEndOfFrame();
        }
        // The bar is filled to 100, one percent per frame, after progress reaches 0.9 or the
        // timeout fires.
        toProgress = 100;
        while (displayProgress < toProgress)
        {
            ++displayProgress;
            SetLoadingPercentage(displayProgress);
            yield return new WaitForEndOfFrame();
        }
        // Audio is unmuted and the scene is let through only after the bar shows 100.
        AudioManager.MuteFlag = false;
        op.allowSceneActivation = true;
        PoolManager.Instance.Clear();
    }
    /// <summary>
    /// Fills destroyPrefabPath and dontDestroyPrefabPath for the target scene from the preload
    /// table and, for the battle scene, from the current run's data. dontDestroySoundPath is not
    /// cleared here, so it keeps entries from earlier loads.
    /// </summary>
    void GetAllPreloadPath(SceneName sceneName)
    {
        destroyPrefabPath.Clear();
        dontDestroyPrefabPath.Clear();
        Util.saveFileName = "预加载" + sceneName.ToString();
        // The hero level comes from saved player data and defaults to 1 when nothing is stored.
        int heroLevel = GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1);
        for (int i = 0; i < DataManager.PreloadDatas.Objects.Count; i++)
        {
            Preload preload = DataManager.PreloadDatas[i];
            // A gate of 0 or less means no requirement; otherwise the row is skipped while the
            // current level or hero level is below it. Example: MinOpenLevel 5 with CurrLevel 3
            // skips the row.
            if ((preload.MinOpenLevel > 0 && GameRunningData.Instance.CurrLevel < preload.MinOpenLevel) || (preload.MinOpenHeroLevel > 0 && heroLevel < preload.MinOpenHeroLevel))
            {
                continue;
            }
            // Rows match on the scene enum's name as a string.
            if (preload.SceneName.Equals(sceneName.ToString()))
            {
                // Rows flagged DestroyWhenSceneChange go through the deduplicating helper; all
                // other rows are added to the persistent list as they are, even when empty or
                // repeated.
                if (preload.DestroyWhenSceneChange)
                {
                    AddDestroyPrefabPath(preload.PrefabPath);
                }
                else
                {
                    dontDestroyPrefabPath.Add(preload.PrefabPath);
                }
            }
        }
        // The battle scene also needs the hero, weapons, partners, street objects, spawns and
        // guides of the current run; each of these goes through AddDestroyPrefabPath, so empty or
        // repeated paths are dropped.
        if (sceneName == SceneName.Battle)
        {
            //英雄
            AddDestroyPrefabPath(DataManager.GetBaseHeroData(GameRunningData.Instance.BattleHero.HeroId).PrefabPath);
            AddDestroyPrefabPath(DataManager.GetBaseHeroData(GameRunningData.Instance.BattleHero.HeroId).PrefabHeadPath);
            //武器自己的
            for (int i = 0; i < GameRunningData.Instance.BattleHero.Weapons.Count; i++)
            {
                BattleWeapon weapon = GameRunningData.Instance.BattleHero.Weapons[i];
                // A weapon id of 0 marks an empty slot.
                if (weapon != null && weapon.WeaponId != 0)
                {
                    AddDestroyPrefabPath(DataManager.GetBaseWeaponData(weapon.WeaponId).PrefabPath);
                    AddDestroyPrefabPath(DataManager.GetBaseWeaponData(weapon.WeaponId).BulletPrefab);
                    AddDestroyPrefabPath(DataManager.GetBaseWeaponData(weapon.WeaponId).BulletLinePrefab);
                    AddDestroyPrefabPath(DataManager.GetBaseWeaponData(weapon.WeaponId).FirePrefabNamePath);
                    AddDestroyPrefabPath(DataManager.GetBaseWeaponData(weapon.WeaponId).BreakFirePrefabNamePath);
                }
            }
            //武器转移的英雄
            for (int i = 0; i < GameRunningData.Instance.BattleAllPartners.Count; i++)
            {
                BattleHeroData heroData = GameRunningData.Instance.BattleAllPartners[i];
                // Only partners whose EquipIndex is not -1 are loaded, together with all of their
                // non-empty weapons.
                if (heroData != null && heroData.EquipIndex != -1)
                {
                    AddDestroyPrefabPath(DataManager.GetBaseHeroData(heroData.HeroId).PrefabPath);
                    AddDestroyPrefabPath(DataManager.GetBaseHeroData(heroData.HeroId).PrefabHeadPath);
                    for (int j = 0; j < heroData.Weapons.Count; j++)
                    {
                        BattleWeapon weapon = heroData.Weapons[j];
                        if (weapon != null && weapon.WeaponId != 0)
                        {
                            AddDestroyPrefabPath(DataManager.GetBaseWeaponData(weapon.WeaponId).PrefabPath);
                            AddDestroyPrefabPath(DataManager.GetBaseWeaponData(weapon.WeaponId).BulletPrefab);
                            AddDestroyPrefabPath(DataManager.GetBaseWeaponData(weapon.WeaponId).BulletLinePrefab);
                            AddDestroyPrefabPath(DataManager.GetBaseWeaponData(weapon.WeaponId).FirePrefabNamePath);
                            AddDestroyPrefabPath(DataManager.GetBaseWeaponData(weapon.WeaponId).BreakFirePrefabNamePath);
                        }
                    }
                }
            }

            //街景
            LevelData levelData = DataManager.Levels.GetObject(GameRunningData.Instance.LevelId);
            {
                // Every static street row whose StreetId equals the level's StreetId contributes
                // the prefab of its street object.
                foreach (StaticStreetData staticStreetData in DataManager.StaticStreetData.Objects)
                {
                    if (staticStreetData.StreetId == levelData.StreetId)
                    {
                        string path = DataManager.StreetDatas.GetObject(staticStreetData.StreetObjId).Prefab;
                        if (!destroyPrefabPath.Contains(path))
                        {
                            AddDestroyPrefabPath(path);
                        }
                    }
                }
            }
            //生成器
            int levelId = (levelData.Type == (int)LevelType.HardSurvival) ? Util.GeHardLevelSpawnID(levelData.Id) : levelData.Id;
            // Hard survival levels read spawners from the id returned by Util.GeHardLevelSpawnID;
            // all other levels use their own id.
            List<LevelSpawnerData> data = DataManager.GetLevelSpawners(levelId).Objects;
            for (int i = 0; i < data.Count; i++)
            {
                LevelSpawnerData spawn = data[i];
                // prefabName stays empty when a spawner has neither a zombie nor a prefab path,
                // and the helper then ignores it.
                string prefabName = string.Empty;
                //僵尸
                if (spawn.ZombieId != 0)
                {
                    ZombieData zombie = DataManager.Zombies.GetObject(spawn.ZombieId);
                    prefabName = zombie.PrefabPath;
                    // Zombie sounds go to the sound list, which only takes paths AudioManager has
                    // not pooled yet.
                    AddDestroySoundPath(zombie.StartChastSoundPath);
                    AddDestroySoundPath(zombie.AttackSoundPath);
                    AddDestroySoundPath(zombie.DieSoundPath);
                    AddDestroySoundPath(zombie.HurtSoundPath);
                    if (!string.IsNullOrEmpty(zombie.BulletPath))
                    {
                        AddDestroyPrefabPath(zombie.BulletPath);
                    }
                    // When the zombie's state text contains "14", state 14's Param1 is parsed as
                    // another zombie id, and that zombie's prefab is preloaded too.
                    if (zombie.StateId.Contains("14"))
                    {
                        StateData sData = DataManager.States.GetObject(14);
                        ZombieData zombie2Data = DataManager.Zombies.GetObject(int.Parse(sData.Param1));
                        AddDestroyPrefabPath(zombie2Data.PrefabPath);
                    }
                    // For a prefab path containing "Portal", zombie.ZombieLevel is compared with
                    // StreetId, and the matching street's object prefabs are preloaded.
                    if (prefabName.Contains("Portal"))
                    {
                        foreach (StaticStreetData staticStreetData in DataManager.StaticStreetData.Objects)
                        {
                            if (staticStreetData.StreetId == zombie.ZombieLevel)
                            {
                                string path = DataManager.StreetDatas.GetObject(staticStreetData.StreetObjId).Prefab;
                                if (!destroyPrefabPath.Contains(path))
                                {
                                    AddDestroyPrefabPath(path);
                                }
                            }
                        }
                    }
                }
                //子弹魔法球等，自行设置
                else if (!string.IsNullOrEmpty(spawn.PrefabPath))
                {
                    prefabName = spawn.PrefabPath;
                    // The prefab is loaded during path gathering only to check for a Loot_Weapon
                    // component; if it has one, PoolManager.WeaponLightFilePath and the weapon's
                    // model, bullet, bullet line and fire prefabs are listed.
                    GameObject loader = Resources.Load<GameObject>(prefabName);
                    Loot_Weapon loot_Weapon = loader.GetComponent<Loot_Weapon>();
                    if (loot_Weapon != null)
                    {
                        AddDestroyPrefabPath(PoolManager.WeaponLightFilePath);
                        AddDestroyPrefabPath(DataManager.GetBaseWeaponData(loot_Weapon.weaponId).PrefabPath);
                        AddDestroyPrefabPath(DataManager.GetBaseWeaponData(loot_Weapon.weaponId).BulletPrefab);
                        AddDestroyPrefabPath(DataManager.GetBaseWeaponData(loot_Weapon.weaponId).BulletLinePrefab);
                        AddDestroyPrefabPath(DataManager.GetBaseWeaponData(loot_Weapon.weaponId).FirePrefabNamePath);
                        AddDestroyPrefabPath(DataManager.GetBaseWeaponData(loot_Weapon.weaponId).BreakFirePrefabNamePath);
                    }
                }
                AddDestroyPrefabPath(prefabName);

                //掉落物
                if (!string.IsNullOrEmpty(spawn.LootPrefabPath))
                {
                    // Loot prefabs are checked for Loot_Weapon the same way as spawned prefabs,
                    // then listed themselves.
                    GameObject loader = Resources.Load<GameObject>(spawn.LootPrefabPath);
                    Loot_Weapon loot_Weapon = loader.GetComponent<Loot_Weapon>();
                    if (loot_Weapon != null)
                    {
                        AddDestroyPrefabPath(PoolManager.WeaponLightFilePath);
                        AddDestroyPrefabPath(DataManager.GetBaseWeaponData(loot_Weapon.weaponId).PrefabPath);
                        AddDestroyPrefabPath(DataManager.GetBaseWeaponData(loot_Weapon.weaponId).BulletPrefab);
                        AddDestroyPrefabPath(DataManager.GetBaseWeaponData(loot_Weapon.weaponId).BulletLinePrefab);
                        AddDestroyPrefabPath(DataManager.GetBaseWeaponData(loot_Weapon.weaponId).FirePrefabNamePath);
                        AddDestroyPrefabPath(DataManager.GetBaseWeaponData(loot_Weapon.weaponId).BreakFirePrefabNamePath);
                    }
                    AddDestroyPrefabPath(spawn.LootPrefabPath);
                }
            }
            // Listed for every battle, whatever the spawners hold.
            AddDestroyPrefabPath(PoolManager.ZombieAppearFilePath);
            //引导
            List<GuideData> guideDatas = DataManager.GuideDatas.Objects;
            foreach (GuideData guideData in guideDatas)
            {
                // A guide that starts or ends on this level pulls in the guide panel and any
                // prefabs it shows.
                if (guideData.LevelStart == levelData.Id || guideData.LevelEnd == levelData.Id)
                {
                    AddDestroyPrefabPath("Hud/" + HudType.PanelGuide.ToString());
                    // CopyButton is used only when it starts with "Prefab"; if it holds commas,
                    // the part before the first comma is the path, so "Prefab/A,x" gives
                    // "Prefab/A".
                    if (!string.IsNullOrEmpty(guideData.CopyButton) && guideData.CopyButton.StartsWith("Prefab"))
                    {
                        if (guideData.CopyButton.Contains(","))
                        {
                            AddDestroyPrefabPath(guideData.CopyButton.Split(',')[0]);
                        }
                        else
                        {
                            AddDestroyPrefabPath(guideData.CopyButton);
                        }
                    }
                    if (!string.IsNullOrEmpty(guideData.GuideCharacterId))
                    {
                        // Guide characters come as a comma-separated id list; each id is looked up
                        // and loaded as a zombie or a hero prefab depending on IsHero.
                        int[] charactor = Util.GetIntArrayFromString(guideData.GuideCharacterId, ',');
                        foreach (int guideCharacterId in charactor)
                        {
                            GuideCharacterData guideCharacter = DataManager.GuideCharacterDatas.GetObject(guideCharacterId);
                            if (!guideCharacter.IsHero)
                            {
                                //僵尸
                                ZombieData zombie = DataManager.Zombies.GetObject(guideCharacter.CharacterId);
                                AddDestroyPrefabPath(zombie.PrefabPath);
                            }
                            else
                            {
                                //英雄
                                HeroData hero = DataManager.GetBaseHeroData(guideCharacter.CharacterId);
                                AddDestroyPrefabPath(hero.PrefabPath);
                            }
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// Scene-scoped prefab paths, filled only through AddDestroyPrefabPath, so its entries are
    /// non-empty and unique.
    /// </summary>
    List<string> destroyPrefabPath = new List<string>();
    /// <summary>
    /// Prefab paths kept across scene changes, filled straight from preload rows, so empty or
    /// repeated entries can occur.
    /// </summary>
    List<string> dontDestroyPrefabPath = new List<string>();
    /// <summary>
    /// Sound paths for AudioManager.InitSound, filled by AddDestroySoundPath and not cleared
    /// between loads.
    /// </summary>
    List<string> dontDestroySoundPath = new List<string>();

    /// <summary>
    /// Ignores empty and already-listed paths, so callers can pass blank table fields.
    /// </summary>
    void AddDestroyPrefabPath(string path)
    {
        if (!string.IsNullOrEmpty(path) && !destroyPrefabPath.Contains(path))
        {
            destroyPrefabPath.Add(path);
        }
    }

    /// <summary>
    /// Skips empty paths, paths already listed and paths AudioManager.AudioClipPool already holds,
    /// so pooled sounds are not initialised again.
    /// </summary>
    void AddDestroySoundPath(string path)
    {
        if (!string.IsNullOrEmpty(path) && !dontDestroySoundPath.Contains(path) && !AudioManager.AudioClipPool.ContainsKey(path))
        {
            dontDestroySoundPath.Add(path);
        }
    }
}
