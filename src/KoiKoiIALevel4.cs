/*
 * Computer decision logic: a hand card to play, a Ba card to take from those offered, and a yes or
 * no on koi-koi. Shared instance lists link the steps. Play and ChooseCardFromBa clear them,
 * CardsWanted fills the wanted values and ids from this side's captured zone, and the Ba and hand
 * searches turn those into candidate cards. ChooseKoiKoi returns true outright once the wanted
 * lists pass its test, with no roll.
 */
using UnityEngine;
using System.Collections.Generic;

public class KoiKoiIALevel4 : KoiKoiIALevel {

	List<int> wantedValues = new List<int> ();
	List<int> wantedIds = new List<int> ();
	List<Card> baCardsWanted = new List<Card> ();
	List<Card> handCardsWanted = new List<Card> ();

	public override int Level ()
	{
		return 4;
	}

	public override Card Play ()
	{
		// Fresh lists each call keep wants from an earlier turn out of this one.
		wantedValues = new List<int> ();
		wantedIds = new List<int> ();
		baCardsWanted = new List<Card> ();
		handCardsWanted = new List<Card> ();
		CardsWanted ();
		BaCardsWanted ();
		HandCardsWanted ();
		Card cardToPlay = null;
		if (handCardsWanted.Count == 0) {
			List<Card> cardsWithSameMonth = new List<Card> ();
			foreach (Card c in Ba.Cards) {
				foreach (Card cardInHand in Player.Hand.Cards) {
					if (cardInHand.Month == c.Month) {
						cardsWithSameMonth.Add (cardInHand);
					}
				}
			}
			foreach (Card c in cardsWithSameMonth) {
				// The first hit wins, so among equals the order of Ba, then hand, decides.
				if (c.Id == 32 || c.Points == 20) {
					cardToPlay = c;
					break;
				}
			}
			if (cardToPlay == null && cardsWithSameMonth.Count > 0) {
				cardToPlay = cardsWithSameMonth [Random.Range (0, cardsWithSameMonth.Count)];
			}
		} else {
			cardToPlay = handCardsWanted [Random.Range (0, handCardsWanted.Count)];
		}

		if (cardToPlay == null) {			
			// Reached when no hand card shares a month with any Ba card; the hand must not be
			// empty.
			cardToPlay = Player.Hand.Cards [Random.Range (0, Player.Hand.Cards.Count)];
		}
		return cardToPlay;
	}

	void CardsWanted ()
	{
		List<Card> cardsWon = new List<Card> ();
		CardStack pz = Player.playerZone;
		cardsWon = pz.CardsByPoints (1);
		// Only exact counts trigger a want: 4 five-point cards adds 5, but 5 of them adds nothing.
		if (cardsWon.Count == 9) {
			wantedValues.Add (1);
		}
		cardsWon = pz.CardsByPoints (5);
		if (cardsWon.Count == 4) {
			wantedValues.Add (5);
		}
		cardsWon = pz.CardsByPoints (10);
		if (cardsWon.Count == 4) {
			wantedValues.Add (10);
		}
		List<Card> yakuCards = pz.CardsById (new List<int>{ 21, 33, 37 });
		if (yakuCards.Count == 2) {
			wantedIds.Add (21);
			wantedIds.Add (33);
			wantedIds.Add (37);
		}
		yakuCards = pz.CardsById (new List<int>{ 1, 5, 9 });
		if (yakuCards.Count == 2) {
			wantedIds.Add (1);
			wantedIds.Add (5);
			wantedIds.Add (9);
		}
		yakuCards = pz.CardsById (new List<int>{ 20, 24, 36 });
		if (yakuCards.Count == 2) {
			wantedIds.Add (20);
			wantedIds.Add (24);
			wantedIds.Add (36);
		}
		yakuCards = pz.CardsById (new List<int>{ 8, 32 });
		// Holding only 32 trips both two-id sets, adding 8, 32, 28 and 32; holding 8 and 28
		// without 32 adds 32 twice. Either way wantedIds.Count exceeds 1.
		if (yakuCards.Count == 1) {
			wantedIds.Add (8);
			wantedIds.Add (32);
		}
		yakuCards = pz.CardsById (new List<int>{ 28, 32 });
		if (yakuCards.Count == 1) {
			wantedIds.Add (28);
			wantedIds.Add (32);
		}

		List<Card> brightCards = pz.CardsByPoints (20);
		if (brightCards.Count == 4) {
			wantedValues.Add (20);
		} else if (pz.CardsByPoints (20).Count == 3 && pz.HasCard (44)) {
			wantedValues.Add (20);
		} else if (pz.CardsByPoints (20).Count == 3 && !pz.HasCard (44)) {
			wantedValues.Add (20);
		} else if (pz.CardsByPoints (20).Count == 2 && !pz.HasCard (44)) {
			wantedValues.Add (20);
		}
	}

	void BaCardsWanted ()
	{		
		foreach (Card c in Ba.Cards) {
			foreach (int i in wantedValues) {
				if (c.Points == i) {
					this.baCardsWanted.Add (c);
				}
			}
			foreach (int i in wantedIds) {
				if (c.Id == i) {
					baCardsWanted.Add (c);
				}
			}			
		}

	}

	void HandCardsWanted ()
	{		
		foreach (Card c in Player.Hand.Cards) {
			foreach (int i in wantedValues) {
				if (c.Points == i) {
					this.handCardsWanted.Add (c);
				}
			}
			foreach (int i in wantedIds) {
				if (c.Id == i) {
					handCardsWanted.Add (c);
				}
			}
			foreach(Card cardBa in baCardsWanted) {
				if (cardBa.Month == c.Month) {
					handCardsWanted.Add (c);
				}
			}
		}
	}

	public override Card ChooseCardFromBa (List<Card> cards)
	{
		wantedValues = new List<int> ();
		wantedIds = new List<int> ();
		baCardsWanted = new List<Card> ();
		CardsWanted ();
		BaCardsWanted ();
		Card cardWanted = null;
		foreach (Card c in this.baCardsWanted) {
			if ((c.Id == 32 || c.Points == 20) && cards.Contains (c)) {
				cardWanted = c;
				break;
			}
		}
		if (cardWanted == null) {
			foreach (Card c in cards) {
				if (c.Id == 32 || c.Points == 20) {
					cardWanted = c;
					break;
				}
			}
		}
		if (cardWanted == null && this.baCardsWanted.Count > 0) {
			cardWanted = this.baCardsWanted [Random.Range (0, this.baCardsWanted.Count)];
		}
		// The random wanted card is dropped if not offered, so the result always comes from cards.
		if (cardWanted == null || !cards.Contains (cardWanted)) {
			cardWanted = cards [Random.Range (0, cards.Count)];
		}
		return cardWanted;
	}

	public override bool ChooseKoiKoi (KoiKoiController controller, int roundPoints)
	{
		int coinsPlayer = KoiKoiController.instance.players [0].Coins;
		int coinsAI = KoiKoiController.instance.players [1].Coins;
		// When ahead, this is a 1 in 10 roll, since the upper bound is exclusive.
		if (coinsAI > coinsPlayer) {
			int r = Random.Range (0, 10);
			if (r == 0) {
				return true;
			}
			return false;
		} else {
			if (controller.Round > 4 && (coinsAI + roundPoints) < (coinsPlayer - roundPoints)) {
				return true;
			}
			// These lists come from the last Play or ChooseCardFromBa call; meeting the test
			// returns true with no roll.
			if ((controller.Round <= 4 && wantedValues.Count > 1) || wantedIds.Count > 1) {
				return true;
			}
			// Fallback: 1 in 3.
			int r = Random.Range (0, 3);
			if (r == 0) {
				return true;
			}
			return false;
		}
	}

}
