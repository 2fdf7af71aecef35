/*
 * Runs the challenge mode around the card game. On start it either offers to resume a saved
 * challenge or shows the best score. It keeps a narutomakis counter clamped to 0..50 and animates
 * its on-screen number toward that value. Between games NextGame records any new best score and
 * saves progress. At the end, EndGame may open a rewarded-ad panel before EndChallenge finishes
 * the challenge. Static events tell other objects when play starts, a panel opens or closes, and
 * the challenge ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class KoiKoiChallengeManager : MonoBehaviour
{

	/// <summary>
	/// Bounds that AddNarutomakis and SubstractNarutomakis clamp the counter to after every change.
	/// </summary>
	private const int MAX_NARUTOMAKIS = 50;
	private const int MIN_NARUTOMAKIS = 0;

	/// <summary>
	/// Static events, so subscribers need no reference to this component; every raise is guarded
	/// against having no subscribers.
	/// </summary>
	public static event KoiKoiChallengeAction OnStart;
	public static event KoiKoiChallengeAction OnAdPanelOpen;
	public static event KoiKoiChallengeAction OnPanelClose;
	public static event KoiKoiChallengeEndAction OnEndChallenge; 

	public delegate void KoiKoiChallengeAction();
	/// <summary>
	/// Receives the final game number and the coins of players[0], as raised by EndChallenge.
	/// </summary>
	public delegate void KoiKoiChallengeEndAction(int round, int playerCoins);

	[SerializeField]
	private Text narutomakisTxt;
	[SerializeField]
	private GameObject infoPopup;
	[SerializeField]
	private GameObject recordTxt;

	[SerializeField]
	private GameObject adPopup;

	[SerializeField]
	private EndChallengePopup endChallengePopup;

	[SerializeField]
	private GameObject resumeChallengePopup;

	private bool adIsShown = false;
	private bool recordBeaten = false;

	/// <summary>
	/// Starting value for a new challenge; ResumeChallenge overwrites it from the in-game save.
	/// </summary>
	private int narutomakis = 20;
	public int Narutomakis {
		get { return narutomakis; }
	}

	private int gameNumber = 1;
	public int GameNumber {
		get { return gameNumber; }
	}

	void Start () {

		// A resumable save replaces the info popup with the resume choice, which then leads to
		// ResumeChallenge or NewGame.
		if (KoiKoiChallengeSaveInGame.HasSavedGame ()) {

			infoPopup.SetActive (false);
			resumeChallengePopup.SetActive (true);
		} else {
			/* New Challenge */
			recordTxt.GetComponent<Text> ().text = "Record: " + KoiKoiChallengeSave.BestScore ();
		}
	}

	/** Points */
	public void AddNarutomakis(int number) {
		// Example: 45 + 10 = 55 is clamped to 50, and the animation then counts the text up to 50.
		narutomakis += number;
		if (narutomakis > MAX_NARUTOMAKIS) {
			narutomakis = MAX_NARUTOMAKIS;
		}
		// Stops any running counter animation, and any other coroutine on this component, so only
		// one coroutine steps the text at a time.
		StopAllCoroutines ();
		StartCoroutine (NarutomakisCoroutine ());
	}

	public void SubstractNarutomakis(int number) {
		narutomakis -= number;
		if (narutomakis < MIN_NARUTOMAKIS) {
			narutomakis = MIN_NARUTOMAKIS;
		}
		StopAllCoroutines ();
		StartCoroutine (NarutomakisCoroutine ());
	}

	/** Game */
	public void StartGame () {

		// OnPanelClose is raised before OnStart, so listeners see the panel closed before the game
		// begins.
		if (OnPanelClose != null) {
			OnPanelClose ();
		}
		
		infoPopup.SetActive (false);

		if (OnStart != null) {
			OnStart ();
		}
	}

	public void NextGame () {
		// Incremented before saving, so the save holds the number of the game about to be played.
		gameNumber++;

		// The best score is updated here as well as in EndChallenge. recordBeaten remembers this
		// because, by the end, BestScore may already equal the coins, and the later comparison
		// alone would miss the record.
		if (KoiKoiController.instance.players[0].Coins > KoiKoiChallengeSave.BestScore ()) {
			KoiKoiChallengeSave.SaveBestScore (KoiKoiController.instance.players[0].Coins);
			recordBeaten = true;
		}

		KoiKoiChallengeSaveInGame.Save(narutomakis, gameNumber, KoiKoiController.instance.players[0].Coins);

		// The opponent gets a fresh random AI level for every new game.
		KoiKoiController.instance.players[1].GetComponent<KoiKoiIA> ().SetRandomLevel ();
	}

	/// <summary>
	/// Moves the displayed number one step per 0.1 s toward narutomakis. Example: text 20 and value
	/// 23 shows 21, 22 and 23, then stops on the next pass. The text must parse as an integer, or
	/// Convert.ToInt32 throws.
	/// </summary>
	private IEnumerator NarutomakisCoroutine () {

		bool ok = false;

		while (ok == false) {
			int narutomakisTxtValue = Convert.ToInt32 (narutomakisTxt.text);

			if (narutomakisTxtValue < narutomakis) {
				narutomakisTxt.text = string.Empty + (narutomakisTxtValue + 1);
			} else if (narutomakisTxtValue > narutomakis) {
				narutomakisTxt.text = string.Empty + (narutomakisTxtValue - 1);
			}

			// Compares the value read before this step, so the loop waits one extra 0.1 s after
			// reaching the target before ending.
			if (narutomakisTxtValue == narutomakis) {
				ok = true;
			}

			yield return new WaitForSeconds(0.1f);
		}
	}

	public void EndGame () {
		if (!adIsShown) {
			int playerCoins = KoiKoiController.instance.players[0].Coins;
			bool ad = false;

			// The ad is offered when best score minus coins is under 10, which includes any case
			// where the player is ahead. Example: best 100 and coins 95 give 5, so the ad is
			// offered. Otherwise the offer comes on a coin flip.
			if ((KoiKoiChallengeSave.BestScore() - playerCoins) < 10) {
				ad = true;
			} else if (UnityEngine.Random.Range(0, 2) == 0) {
				ad = true;
			}
			
			if (ad) {
				if (OnAdPanelOpen != null) {
					OnAdPanelOpen ();
				}
				adPopup.SetActive (true);
				Analytics.CustomEvent ("KoiKoiChallengeAdPopup", new Dictionary<string, object> {});
			} else {
				EndChallenge();
			}
		} else {
			EndChallenge();
		}
	}

	/// <summary>
	/// Only closes the panel and requests the ad; the narutomakis reward is applied in AdBonus.
	/// </summary>
	public void WatchNowClicked () {
		if (OnPanelClose != null) {
			OnPanelClose ();
		}
		adPopup.SetActive (false);
		Analytics.CustomEvent ("KoiKoiChallengeWatchNowClicked", new Dictionary<string, object> {});
		KoiKoiChallengeAds.ShowRewardedAd ();
	}

	/// <summary>
	/// Adds 10 narutomakis, still capped at 50, and marks the ad as used, so every later EndGame
	/// skips the offer and ends the challenge.
	/// </summary>
	public void AdBonus () {
		AddNarutomakis (10);
		adIsShown = true;
	}

	public void EndChallenge () {
		// The in-progress save is cleared first, so a finished challenge can't be offered for
		// resuming.
		KoiKoiChallengeSaveInGame.DeleteSave ();
		adPopup.SetActive (false);
		int playerCoins = KoiKoiController.instance.players[0].Coins;
		// A record counts if NextGame already saved one during this challenge or if the final
		// coins beat the stored best now.
		bool newRecord = recordBeaten;

		if (playerCoins > KoiKoiChallengeSave.BestScore ()) {
			KoiKoiChallengeSave.SaveBestScore (playerCoins);
			newRecord = true;
		}

		endChallengePopup.Init (playerCoins, gameNumber, newRecord);
		endChallengePopup.gameObject.SetActive (true);

		if (OnEndChallenge != null) {
			OnEndChallenge (gameNumber, playerCoins);
		}

		Analytics.CustomEvent ("KoiKoiChallengeEnd", new Dictionary<string, object> {
			{ "coins", playerCoins },
		});

		// Convert.ToUInt32 throws OverflowException if the coins are negative.
		EventsHelper.KoiKoiChallengeCoinsCollected(Convert.ToUInt32(playerCoins));
	}

	/** Save */
	public void ResumeChallenge () {
		// Restores the counter, game number and coins, then deletes the save, so the same state
		// can't be resumed twice.
		narutomakis = KoiKoiChallengeSaveInGame.Narutomakis ();
		gameNumber = KoiKoiChallengeSaveInGame.GameNumber ();
		KoiKoiController.instance.players[0].Coins = KoiKoiChallengeSaveInGame.Coins();
		KoiKoiChallengeSaveInGame.DeleteSave ();
		resumeChallengePopup.SetActive (false);

		// The text is set directly, with no animation, so later counter changes step from the
		// restored value.
		narutomakisTxt.text = string.Empty + narutomakis;

		KoiKoiController.instance.ResumeChallenge(gameNumber);
	}

	/// <summary>
	/// Discards the save and starts fresh; unlike StartGame, OnPanelClose is not raised.
	/// </summary>
	public void NewGame () {
		resumeChallengePopup.SetActive (false);
		KoiKoiChallengeSaveInGame.DeleteSave ();
		
		if (OnStart != null) {
			OnStart ();
		}
	}
}
