/*
 * Keeps the cards placed in one row of the game zone. Add appends a card. AddAt inserts a matched
 * card and counts it toward completion. Every placement tweens the card into its slot, and when
 * the tween ends IsPositioned raises OnCardInTheField. The fourth matched card raises
 * OnRowCompleted.
 */
using System.Collections.Generic;
using UnityEngine;

public class SolitaireGameZoneRow : MonoBehaviour {
    public static event SolitaireGameZoneRowSoundAction OnRowCompleted;
    public static event SolitaireGameZoneRowAction OnCardInTheField;
    public delegate void SolitaireGameZoneRowAction(Card card);
    public delegate void SolitaireGameZoneRowSoundAction(SolitaireGameZoneRow row);
    public bool isNovemberRow;

    private List<Card> cards;
    private List<Card> goodCards;

    private Month? month = null;

    public Month? Month {
        get {
            return month;
        }
    }

    public bool IsFull {
        get {
            if (cards.Count < 4) { return false; }
            return true;
        }
    }

    public bool IsCompleted {
        get {
            if (goodCards.Count < 4) { return false; }
            return true;
        }
    }

    public List<Card> GoodCards {
        get {
            return goodCards;
        }
    }

    public List<Card> FaceDownCards {
        get {
            return cards;
        }
    }

    private void Awake() {
        cards = new List<Card>();
        goodCards = new List<Card>();
    }
	
    /// <summary>
    /// The new count becomes the slot, so the first card added goes to slot 1.
    /// </summary>
    public void Add(Card card) {
        cards.Add(card);
		card.transform.parent = this.transform;
        RefreshCardPosition(card, cards.Count);
    }

    public void AddAt(Card card, int position) {
        month = card.Month;
		// Inserts after the given index, so position 0 puts the card at index 1. The row's month
		// follows the latest matched card.
		position++;
        cards.Insert(position, card);
        card.transform.parent = this.transform;
        goodCards.Add(card);
        // Fires only on the add that brings the matched count to exactly four.
        if (goodCards.Count == 4 && OnRowCompleted != null) { OnRowCompleted(this); }
        RefreshCardPosition(card, position);
    }

    public void Remove(Card card) {
        cards.Remove(card);
    }

    public bool HasCard(Card card) {
        bool hasCard = false;
        foreach (var c in cards ) {
            if (card.Id == c.Id) {
                hasCard  = true;
                break;
            }
        }
        return hasCard;
    }

    /// <summary>
    /// Returns the zero-based index matched by Id, or -1 when the card is absent.
    /// </summary>
    public int CardPosition(Card card) {
        if (!HasCard(card)) { return -1; }
        int position = 0;
        foreach (var c in cards ) {
            if (card.Id == c.Id) { break; }
            position++;
        }
        return position;
    }

    private void RefreshCardPosition(Card card, int offset) {     
        if (isNovemberRow) {
            // Lays cards out along local x at 4 units per slot, so slot 2 lands at x 8.
            iTween.MoveTo(card.gameObject, iTween.Hash("x", offset * 4, "y", 0, "z", 0, "isLocal", true, "time", 0.5f, "oncomplete", "IsPositioned", "oncompletetarget", this.gameObject, "oncompleteparams", card)); // Novembre
        }
        else {
            // Other rows stack along local z instead, so slot 2 lands at z -8. Once the tween ends
            // it calls IsPositioned on this object with the card.
            iTween.MoveTo(card.gameObject, iTween.Hash("x", 0, "y", 0, "z", -offset * 4, "isLocal", true, "time", 0.5f, "oncomplete", "IsPositioned", "oncompletetarget", this.gameObject, "oncompleteparams", card));
        }
    }

    private void IsPositioned(Card card) {
        if (OnCardInTheField != null) { OnCardInTheField(card); }
    }
}
