/// <summary>
/// A level's quest: the objective to reach and the stage rules (loot rolls).
/// </summary>
public class Quest {
	public QuestObjective objectives;
	public QuestObjective_Stage objectives_stage;

	public Quest (LevelData levelData) {
		// The match is case-sensitive, and an unknown or null type name falls to the plain
		// QuestObjective.
		switch (levelData.QuestObjectiveType) {
		case "Gold":
			// QuestObjectiveParam is a gold rate here and, for the endless stage below, a base
			// level cast to int.
			objectives = new QuestObjective_Gold { goldPerScore = levelData.QuestObjectiveParam };
			break;
		case "Escape":
			objectives = new QuestObjective_Escape ();
			break;
		case "Endless":
			objectives = new QuestObjective_EndLess ();
			break;
		default:
			objectives = new QuestObjective ();
			break;
		}
		// Only the endless objective gets the endless stage rules, carrying its base level.
		if (objectives is QuestObjective_EndLess)
			objectives_stage = new QuestObjective_StageForEndless { baselevel = (int)levelData.QuestObjectiveParam };
		else
			objectives_stage = new QuestObjective_Stage ();
		// Set after the choice so either stage kind gets the level's loot count.
		objectives_stage.lootCount = levelData.LootCount;
	}
}

public class QuestObjective {
}

/// <summary>
/// Gold level: coins collected, and the boss's life stage (1 to 3) reached.
/// </summary>
public class QuestObjective_Gold : QuestObjective {
	public float scoreCount;
	public int bossLifeStage = 1;
	public float goldPerScore = 1;

	public int GoldByScore () {
		// The product is truncated toward zero, e.g. a score of 7 at 1.5 gold per score gives 10.
		return (int)(scoreCount * goldPerScore);
	}
}

public class QuestObjective_Escape : QuestObjective {
	public bool isFinished;
}

public class QuestObjective_EndLess : QuestObjective {
	public int currStage = 1;
}

public class QuestObjective_Stage {
	public int lootCount;
}

public class QuestObjective_StageForEndless : QuestObjective_Stage {
	public int baselevel;
}
