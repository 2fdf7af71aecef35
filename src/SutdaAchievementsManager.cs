/*
 * Unlocks an achievement on each SeotdaController victory while this component is enabled.
 */
using UnityEngine;

public class SutdaAchievementsManager : MonoBehaviour {

	void OnEnable() {
		SeotdaController.OnVictory += OnVictory;
	}

	void OnDisable() {
		SeotdaController.OnVictory -= OnVictory;
	}

	void OnVictory() {
		AchievementsHelper.UnlockBluffer ();
	}

}
