/*
 * Unlocks an achievement on each Solitaire2Controller victory while this component is enabled; the
 * points are ignored.
 */
using UnityEngine;

public class Solitaire2AchievementsManager : MonoBehaviour {

	void OnEnable () {
		Solitaire2Controller.OnVictory += OnSolitaire2Victory;
	}

	void OnDisable () {
		Solitaire2Controller.OnVictory -= OnSolitaire2Victory;
	}

	void OnSolitaire2Victory (int points) 
	{
		AchievementsHelper.UnlockItsAllAboutLuckInPart ();
	}
}
