/*
 * Plays the computer side of the match by delegating each decision to a strategy component chosen
 * in Awake: by saved level in normal play, a fixed one in the tutorial, and a random one in
 * challenges. The controller calls Play, ChooseCardFromBa and KoiKoiOrStop; the first and last
 * wait a random delay in a coroutine before acting, so the computer appears to think. Awake reads
 * KoiKoiController.instance, so the controller must already be set when it runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(Player))]
public class KoiKoiIA : MonoBehaviour {

	public Ba ba;
	public KoiKoiUIManager uiManager;
	public Player opponent;
	private Player player;
	/// <summary>
	/// Strategy component added to this GameObject; SetRandomLevel replaces it.
	/// </summary>
	private KoiKoiIALevel iaLevel;
	public Player Player {
		get {
			return player;
		}
	}

	void Awake() {
		player = GetComponent<Player>();
		// Stays -1 in the tutorial, which selects the tutorial strategy.
		int saveLevel = -1;
		if (KoiKoiController.instance.koiKoiChallenge != null) 
		{
			// The challenge path relies on SetRandomLevel to wire Player, Opponent and Ba.
			SetRandomLevel ();
		} 
		else 
		{
			if (!Save.IsTutorial ()) 
			{
				saveLevel = Save.LevelPlayed ();
			}
			// Levels map in bands, so level 10 gets KoiKoiIALevel3; values above 47 or below -1
			// fall back to KoiKoiIALevel0.
			if (saveLevel == -1) {
				iaLevel = gameObject.AddComponent<KoiKoiIALevelTutorial> ();
			} 
			else if (saveLevel == 0) {
				iaLevel = gameObject.AddComponent<KoiKoiIALevel0> ();
			} else if (saveLevel >= 1 && saveLevel <= 3) {
				iaLevel = gameObject.AddComponent<KoiKoiIALevel1> ();
			} else if (saveLevel >= 4 && saveLevel <= 7) {
				iaLevel = gameObject.AddComponent<KoiKoiIALevel2> ();
			} else if (saveLevel >= 8 && saveLevel <= 11) {
				iaLevel = gameObject.AddComponent<KoiKoiIALevel3> ();
			} else if (saveLevel >= 12 && saveLevel <= 15) {
				iaLevel = gameObject.AddComponent<KoiKoiIALevel4> ();
			} else if (saveLevel >= 16 && saveLevel <= 23) {
				iaLevel = gameObject.AddComponent<KoiKoiIALevel5> ();
			} else if (saveLevel >= 24 && saveLevel <= 31) {
				iaLevel = gameObject.AddComponent<KoiKoiIALevel6> ();
			} else if (saveLevel >= 32 && saveLevel <= 35) {
				iaLevel = gameObject.AddComponent<KoiKoiIALevel7> ();
			} else if (saveLevel >= 36 && saveLevel <= 39) {
				iaLevel = gameObject.AddComponent<KoiKoiIALevel8> ();
			} else if (saveLevel >= 40 && saveLevel <= 43) {
				iaLevel = gameObject.AddComponent<KoiKoiIALevel9> ();
			} else if (saveLevel >= 44 && saveLevel <= 47) {
				iaLevel = gameObject.AddComponent<KoiKoiIALevel10> ();
			} else {
				iaLevel = gameObject.AddComponent<KoiKoiIALevel0> ();
			}
			iaLevel.Player = player;
			iaLevel.Opponent = opponent;
			iaLevel.Ba = ba;
		}
		if(Debug.isDebugBuild) {
			Debug.Log("IA Level " + iaLevel.Level());
		}
	}

	//COROUTINE PLAY

	IEnumerator IAPlayCoroutine() {
		yield return new WaitForSeconds(Random.Range(1.05f, 1.5f));
		// The hand is checked again after the delay, since it may have emptied while waiting.
		if (Player.Hand.Cards.Count > 0) {
			Card playedCard = iaLevel.Play ();
			playedCard.FlipUp ();
			playedCard.Play (player);
		}
	}

	public void Play() {
		StartCoroutine(IAPlayCoroutine());
	}

	public void ChooseCardFromBa(List<Card> cards) {
		if(Debug.isDebugBuild) {
			Debug.Log("ChooseCardFromBa");
		}
		Card card = iaLevel.ChooseCardFromBa (cards);
		if(Debug.isDebugBuild) {
			Debug.Log("Carte choisie : " + card);
		}
		//SecurityCheck
		if(!cards.Contains(card)) {
			card = cards[Random.Range(0, cards.Count)];
		}
		// The choice goes through the BaCard component, the type whose OnCardChosen event the
		// controller listens to.
		card.GetComponent<BaCard>().Choose();
	}

	IEnumerator IAKoiKoiOrStopCoroutine(KoiKoiController controller, int roundPoints) {
		yield return new WaitForSeconds(Random.Range(1.8f, 3f));
		int playerCoins = KoiKoiController.instance.players[0].Coins;
		int iaCoins = KoiKoiController.instance.players[1].Coins;
		Debug.Log(playerCoins + " " + iaCoins + " " + roundPoints + " " + controller.Round + "/" + controller.nbRounds);
		// With no cards left there is nothing to gain from KoiKoi.
		if(controller.CurrentPlayer.Hand.Cards.Count == 0) {
			uiManager.Stop();
		} else {
			if (controller.koiKoiChallenge != null) 
			{
				// A computer win subtracts at least roundPoints from Narutomakis, so with 5 left
				// and 5 points the computer stops to end the challenge.
				if(controller.koiKoiChallenge.Narutomakis - roundPoints <= 0) {
					uiManager.Stop ();
				} else if (controller.players[0].playerZone.Cards.Count < controller.players[1].playerZone.Cards.Count) 
				{
					// When the human has captured fewer cards, Random.Range(0, 4) gives a 1 in 4
					// chance of KoiKoi.
					int rand = Random.Range (0, 4);
					if (rand == 0) {
						uiManager.KoiKoi ();
					} else {
						uiManager.Stop ();
					}
				} 
				else 
				{
					uiManager.Stop ();
				}
			} 
			else 
			{
				// On the final round with player 30, computer 20 and 6 points, 26 >= 24 so it
				// stops; with 4 points, 24 < 26, so it calls KoiKoi to chase. Stopping also wins
				// outright when the points would empty the player's coins.
				if (playerCoins - roundPoints <= 0 || 
					((iaCoins + roundPoints) >= (playerCoins - roundPoints) && 
						(controller.nbRounds - controller.Round) == 0)) {
					uiManager.Stop ();
				} else if ((iaCoins + roundPoints) < (playerCoins - roundPoints) && 
					(controller.nbRounds - controller.Round) == 0) { 
					uiManager.KoiKoi ();
				} else if (iaLevel.ChooseKoiKoi (controller, roundPoints)) {
					uiManager.KoiKoi ();
				} else {
					uiManager.Stop ();
				}
			}
		}
	}

	public void KoiKoiOrStop(KoiKoiController controller, int roundPoints) {
		StartCoroutine(IAKoiKoiOrStopCoroutine(controller, roundPoints));
	}

	/// <summary>
	/// Picks from 0 to 49: KoiKoiIALevel1 covers 0 to 3, KoiKoiIALevel3 covers 8 to 11 plus 48 and
	/// 49, and each remaining band maps as in Awake.
	/// </summary>
	public void SetRandomLevel() {
		if (iaLevel != null) {
			Destroy (iaLevel);
		}
		int rand = Random.Range (0, 50);
		if (rand == 0) {
			iaLevel = gameObject.AddComponent<KoiKoiIALevel1> ();
		} else if (rand >= 1 && rand <= 3) {
			iaLevel = gameObject.AddComponent<KoiKoiIALevel1> ();
		} else if (rand >= 4 && rand <= 7) {
			iaLevel = gameObject.AddComponent<KoiKoiIALevel2> ();
		} else if (rand >= 8 && rand <= 11) {
			iaLevel = gameObject.AddComponent<KoiKoiIALevel3> ();
		} else if (rand >= 12 && rand <= 15) {
			iaLevel = gameObject.AddComponent<KoiKoiIALevel4> ();
		} else if (rand >= 16 && rand <= 23) {
			iaLevel = gameObject.AddComponent<KoiKoiIALevel5> ();
		} else if (rand >= 24 && rand <= 31) {
			iaLevel = gameObject.AddComponent<KoiKoiIALevel6> ();
		} else if (rand >= 32 && rand <= 35) {
			iaLevel = gameObject.AddComponent<KoiKoiIALevel7> ();
		} else if (rand >= 36 && rand <= 39) {
			iaLevel = gameObject.AddComponent<KoiKoiIALevel8> ();
		} else if (rand >= 40 && rand <= 43) {
			iaLevel = gameObject.AddComponent<KoiKoiIALevel9> ();
		} else if (rand >= 44 && rand <= 47) {
			iaLevel = gameObject.AddComponent<KoiKoiIALevel10> ();
		} else {
			iaLevel = gameObject.AddComponent<KoiKoiIALevel3> ();
		}
		iaLevel.Player = player;
		iaLevel.Opponent = opponent;
		iaLevel.Ba = ba;
		if(Debug.isDebugBuild) {
			Debug.Log("IA Level " + iaLevel.Level());
		}
	}
	
}
