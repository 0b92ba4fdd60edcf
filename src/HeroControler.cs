using System.Collections.Generic;
using UnityEngine;

public class HeroControler {
	static HeroControler _instance;

	public static HeroControler Instance {
		get {
			if (_instance == null)
				_instance = new HeroControler ();
			return _instance;
		}
	}

	public List<HeroData> GetAllHeroDataShouldShow (HERO_QUALITY quality) {
		return DataManager.Heroes.Objects.FindAll (h => h.Quality == (int)quality);
	}

	/// <summary>Fighting power: the table's Overall for each star owned (at least one).</summary>
	public int GetCurFinalOverall (HeroData hero) {
		return hero.Overall * Mathf.Max (1, Util.GetLevel (Util.GetCurMaxStarID (false, hero.Id)));
	}
}
