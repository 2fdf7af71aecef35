/*
 * Unlocks an achievement on each SolitaireController victory, staying subscribed only while this
 * component is enabled.
 */
using UnityEngine;

public class SolitaireAchievementsManager : MonoBehaviour {

	void OnEnable () {
		SolitaireController.OnVictory += OnSolitaireVictory;
	}

	void OnDisable () {
		SolitaireController.OnVictory -= OnSolitaireVictory;
	}

	void OnSolitaireVictory (SolitaireGameZone sgz) 
	{
		AchievementsHelper.UnlockItsAllAboutLuck ();
	}

}
