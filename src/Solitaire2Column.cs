/*
 * Holds one tableau column as an ordered list with the bottom card first, and keeps the IsTop flag
 * on its last card only. Add reparents the card, tags it with this column and the Column place,
 * and tweens it into a stepped stack. Remove only updates the list, the column link and the flags.
 * The card-added event stays silent until the controller's start event has fired, so the initial
 * deal triggers no effects.
 */
using UnityEngine;
using System.Collections.Generic;

public class Solitaire2Column : MonoBehaviour {

	public delegate void Solitaire2ColumnAction(Card card);
	public static event Solitaire2ColumnAction OnCardAdded;

	public List<Card> Cards { get { return cards; } }
	public Card TopCard { get { if(cards.Count==0) {return null;} return cards[cards.Count-1]; } }
	public EmptyColumn EmptyColumn { get { return emptyColumn; } }
	public int initialCardNumber;
	/// <summary>
	/// Set by the controller's start event, and gates OnCardAdded so that dealt cards raise
	/// nothing.
	/// </summary>
	bool isStarted = false;

	List<Card> cards;
	EmptyColumn emptyColumn;


	void Awake() {
		cards = new List<Card>();
		emptyColumn = transform.Find("EmptyColumn").GetComponent<EmptyColumn>();
	}
		
	void OnEnable() {
		Solitaire2Controller.OnStart += OnStart;
	}

	void OnDisable() {
		Solitaire2Controller.OnStart -= OnStart;
	}

	void OnStart() {
		isStarted = true;
	}

	public void Add(Card card) {

		foreach(Card c in cards) {
			c.GetComponent<Solitaire2Card>().IsTop = false;
		}

		cards.Add(card);
		card.GetComponent<Solitaire2Card>().Column = this;
		card.GetComponent<Solitaire2Card>().Place = Solitaire2CardPlace.Column;
		card.transform.parent = this.transform;
		card.GetComponent<Solitaire2Card>().IsTop = true;
		// The offset is the new count, so the third card lands at local y 1.5 and z -6.9.
		RefreshCardPosition(card, cards.Count);
		if(isStarted && OnCardAdded!=null) OnCardAdded(card);
	}

	public void Remove(Card card) {

		foreach(Card c in cards) {
			c.GetComponent<Solitaire2Card>().IsTop = false;
		}

		cards.Remove(card);
		card.GetComponent<Solitaire2Card>().Column = null;

		if(TopCard!=null) TopCard.GetComponent<Solitaire2Card>().IsTop = true;
	}
		
	void RefreshCardPosition(Card card, int offset) {
		iTween.MoveTo(card.gameObject, iTween.Hash("x", 0, "y", offset*0.5, "z", -offset*2.3, "isLocal", true, "time", 0.5f));
	}

	/// <summary>
	/// Returns the cards stacked after the given one, in order, and returns an empty list when the
	/// card is last or is not in this column.
	/// </summary>
	public List<Card> CardsOnTop(Card card) {
		List<Card> cardsOnTop = new List<Card>();
		bool isOnTop = false;

		foreach(Card c in cards) {
			if(isOnTop) cardsOnTop.Add(c);
			else if(c==card) isOnTop = true;
		}

		return cardsOnTop;
	}
}
