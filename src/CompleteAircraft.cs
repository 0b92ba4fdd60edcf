/*
 * Trigger that ends the level when a character of type 100 enters. It marks an escape objective
 * finished, disables its collider and calls Complete(true), and isComplete stops a second
 * completion.
 */
using UnityEngine;

public class CompleteAircraft : MonoBehaviour {
	
	private bool hasZombie;

	/// <summary>
	/// In auto battle the trigger's height is set to 10.
	/// </summary>
	private void OnEnable () {
		if(BattleScene.Instance.GetHero().autoBattle)
		{
			var box=GetComponent<BoxCollider2D>();
			var vec=box.size;
			vec.y=10;
			box.size=vec;
		}
	}
	
	private void OnTriggerEnter2D (Collider2D other) {
		if (BattleScene.Instance.isComplete) {
			return;
		}
		var character = other.GetComponent<Character>();
		if (character != null && character.type == 100) {
			if (BattleScene.Instance.quest.objectives is QuestObjective_Escape) {
				(BattleScene.Instance.quest.objectives as QuestObjective_Escape).isFinished = true;
			}
			BattleScene.Instance.isComplete = true;
			GetComponent<Collider2D>().enabled = false;
			BattleScene.Instance.Complete (true);
		}
	}
}
