/*
 * Keeps the face-up discard pile as an ordered list whose last card is the only one flagged IsTop.
 * Add reparents and reveals a card, slides it onto the stack, and sets its Place to Waste only
 * when the tween ends. Remove drops a card, clears its Column and passes the top flag to the new
 * last card.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Solitaire2Waste : MonoBehaviour {
		private List<Card> cards;
		public List<Card> Cards { get { return cards; } }

		void Awake () {
			cards = new List<Card>();
		}

		public void Add (Card card) {
			cards.Add(card);
			card.transform.parent = transform;
			card.GetComponent<Solitaire2Card>().Reveal();
			foreach (Card c in cards) {
				c.GetComponent<Solitaire2Card>().IsTop = false;
			}
			card.GetComponent<Solitaire2Card>().IsTop = true;
			// The offset is the new count, so each card sits 0.1 units above the one below; the
			// third card lands at local y 0.3.
			RefreshCardPosition(card, cards.Count);
		}

		public void Remove (Card card) {
			cards.Remove(card);
			card.GetComponent<Solitaire2Card>().Column = null;
			foreach (Card c in cards) {
				c.GetComponent<Solitaire2Card>().IsTop = false;
			}
			if(cards.Count > 0) {
				cards[cards.Count-1].GetComponent<Solitaire2Card>().IsTop = true;
			}
		}

		void RefreshCardPosition (Card card, int offset) {
            // oncompletetarget sends the ChangePlace callback to this pile rather than to the
            // card, with the card's Solitaire2Card as its argument.
            iTween.MoveTo(card.gameObject, iTween.Hash("x", 0, "y", offset * 0.1f, "z", 0, "isLocal", true, "time", 0.5f, "oncomplete", "ChangePlace", "oncompleteparams", card.GetComponent<Solitaire2Card>(), "oncompletetarget", gameObject));
		}

		void ChangePlace (Solitaire2Card scard) {
			scard.Place = Solitaire2CardPlace.Waste;
		}
	}
