/*
 * Strongest computer opponent. It first builds wishes from its own won cards, and if no hand card
 * fits, from the opponent's won cards, to take cards the opponent needs. When choosing from the
 * table it prefers 20-point cards only. Its koi-koi decision reads the wish lists left by the last
 * Play or ChooseCardFromBa call, so the result depends on which was called last.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class KoiKoiIALevel10 : KoiKoiIALevel
{
	
	private List<int> wantedValues = new List<int>();
	private List<int> wantedIds = new List<int>();
	
	private List<Card> baCardsWanted = new List<Card>();
	private List<Card> handCardsWanted = new List<Card>();

	public override int Level () {
		return 10;
	}

	public override Card Play () {
		
		wantedValues = new List<int>();
		wantedIds = new List<int>();
		baCardsWanted = new List<Card>();
		handCardsWanted = new List<Card>();
		
		// Own wishes first; the opponent pass runs only if this finds no hand card.
		CardsWanted (Player.playerZone);
		BaCardsWanted ();
		HandCardsWanted ();
		
		if (handCardsWanted.Count == 0) {
			// The second pass appends to the same lists, so the player's own wishes stay, and
			// table cards matching them are added again.
			CardsWanted (Opponent.playerZone);
			BaCardsWanted ();
			HandCardsWanted ();
		}
		
		Card returnCard = null;
		if (handCardsWanted.Count == 0) {
			
			List<Card> cardsCanBePlayed = new List<Card> ();
			
			foreach (Card baCard in Ba.Cards) {
				foreach (Card card in Player.Hand.Cards) {
					if (card.Month == baCard.Month) {
						cardsCanBePlayed.Add (card);
					}
				}
			}
			
			//check sake
			foreach (Card card in cardsCanBePlayed) {
				if (card.Id == 32 || card.Points == 20) {
					returnCard = card;
					break;
				}
			}
			
			if (returnCard == null && cardsCanBePlayed.Count > 0) {
				returnCard = cardsCanBePlayed[UnityEngine.Random.Range(0, cardsCanBePlayed.Count)];
			}
			
		} else {
			returnCard = handCardsWanted[UnityEngine.Random.Range(0, handCardsWanted.Count)];
		}
		
		if (returnCard == null) {
			returnCard = Player.Hand.Cards[UnityEngine.Random.Range(0, Player.Hand.Cards.Count)];
		}
		
		return returnCard;
	}
	
	/// <summary>
	/// pz is the won-card stack to read, either the player's or the opponent's.
	/// </summary>
	void CardsWanted (CardStack pz) {
		
		List<Card> cardsWon = new List<Card>();
		
		cardsWon = pz.CardsByPoints(1);
		if (cardsWon.Count == 9) {
			wantedValues.Add (1);
		}
		
		cardsWon = pz.CardsByPoints(5);
		if (cardsWon.Count == 4) {
			wantedValues.Add (5);
		}
		
		cardsWon = pz.CardsByPoints(10);
		if (cardsWon.Count == 4) {
			wantedValues.Add (10);
		}
		
		List<Card> tempCards = pz.CardsById (new List<int>() { 21, 33, 37 });
			
		if (tempCards.Count == 2) {
			wantedIds.Add (21);
			wantedIds.Add (33);
			wantedIds.Add (37);
		}
		
		tempCards = pz.CardsById (new List<int>() { 1, 5, 9 });
		
		if (tempCards.Count == 2) {
			wantedIds.Add (1);
			wantedIds.Add (5);
			wantedIds.Add (9);
		}
		
		tempCards = pz.CardsById (new List<int>() { 20, 24, 36 });
		
		if (tempCards.Count == 2) {
			wantedIds.Add (20);
			wantedIds.Add (24);
			wantedIds.Add (36);
		}
		
		tempCards = pz.CardsById (new List<int>() { 8, 32 });
			
		if (tempCards.Count == 1) {
			wantedIds.Add (8);
			wantedIds.Add (32);
		}
		
		tempCards = pz.CardsById (new List<int>() { 28, 32 });
		
		if (tempCards.Count == 1) {
			wantedIds.Add (28);
			wantedIds.Add (32);
		}
		
		cardsWon = pz.CardsByPoints(20);
		if (cardsWon.Count == 4) {
			wantedValues.Add (20);
		} else {
			if (pz.CardsByPoints(20).Count == 3 && pz.HasCard(44)) {
				wantedValues.Add (20);
			} else {
				if (pz.CardsByPoints(20).Count == 3 && !pz.HasCard(44)) {
					wantedValues.Add (20);
				} else {
					if (pz.CardsByPoints(20).Count == 2 && !pz.HasCard(44)) {
						wantedValues.Add (20);
					}
				}
			}
		}
	}

	void BaCardsWanted () {
		foreach (Card baCard in Ba.Cards) {
			foreach (int value in wantedValues) {
				if (baCard.Points == value) {
					baCardsWanted.Add (baCard);
				}
			}

			foreach (int id in wantedIds) {
				if (baCard.Id == id) {
					baCardsWanted.Add (baCard);
				}
			}
		}
	}

	void HandCardsWanted () {
		foreach (Card card in Player.Hand.Cards) {
			foreach (int value in wantedValues) {
				if (card.Points == value) {
					handCardsWanted.Add (card);
				}
			}
			
			foreach (int id in wantedIds) {
				if (card.Id == id) {
					handCardsWanted.Add (card);
				}
			}
			
			foreach (Card wC in baCardsWanted) {
				if (wC.Month == card.Month) {
					handCardsWanted.Add (card);
				}
			}
		}
	}
	
	public override Card ChooseCardFromBa (List<Card> cards) {

		wantedValues = new List<int>();
		wantedIds = new List<int>();
		baCardsWanted = new List<Card>();
		CardsWanted (Player.playerZone);
		BaCardsWanted ();

		// The opponent's cards are used only when no table card fits the player's own wishes.
		if (baCardsWanted.Count == 0) {
			CardsWanted (Opponent.playerZone);
			BaCardsWanted ();
		}

		Card bestCardFromBa = null;
		foreach (Card card in baCardsWanted) {
			//20 point card
			if (card.Points == 20 && cards.Contains(card)) {
				bestCardFromBa = card;
				break;
			}
		}

		//20 point card among the choices
		if (bestCardFromBa == null) {
			foreach (Card card in cards) {
				//20 point card
				if (card.Points == 20) {
					bestCardFromBa = card;
					break;
				}
			}
		}

		if (bestCardFromBa == null && baCardsWanted.Count > 0) {
			bestCardFromBa = baCardsWanted[UnityEngine.Random.Range(0, baCardsWanted.Count)];
		}

		//if chosen card is not among the choices
		if (bestCardFromBa == null || cards.Contains(bestCardFromBa) == false) {
			bestCardFromBa = cards[UnityEngine.Random.Range(0, cards.Count)];
		}

		return bestCardFromBa;
	}
	
	/// <summary>
	/// If neither Play nor ChooseCardFromBa has run yet, the wish lists are empty and the
	/// combination tests fail.
	/// </summary>
	public override bool ChooseKoiKoi (KoiKoiController controller, int roundPoints) {
		int playerCoins = KoiKoiController.instance.players[0].Coins;
		int computerCoins = KoiKoiController.instance.players[1].Coins;
		
		if (computerCoins > playerCoins) {
			//if close to a combination -> 66.6% deny
			if (wantedValues.Count > 1 || wantedIds.Count > 1) {
				int koikoiRnd = UnityEngine.Random.Range (0, 3);
				if (koikoiRnd == 0) {
					return true;
				}
			}
			return false;
		} else {
			
			// When behind late in the game it always continues. Example: round 5, computer 10,
			// player 30, roundPoints 5 gives 15 < 25, so it calls koi-koi.
			if (controller.Round > 4 && (computerCoins + roundPoints) < (playerCoins - roundPoints)) {
				return true;
			}
			// Early on, continues whenever close to a combination.
			if (controller.Round <= 4 && (wantedValues.Count > 1 || wantedIds.Count > 1)) {
				return true;
			}
			
			// Otherwise about a 1-in-3 chance.
			int koikoiRnd = UnityEngine.Random.Range (0, 3);

			if (koikoiRnd == 0) {
				return true;
			}
			return false;
		}
	}
}
