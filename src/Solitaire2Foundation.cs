/*
 * Holds one foundation pile with the bottom card first. Add reparents and reveals the card, moves
 * the IsTop flag to it and stacks it with a small height step. It then raises OnCardAdded on every
 * add and OnComplete when the pile reaches 12, and shakes the main camera. The card's place
 * switches to Foundation only when its move tween ends, through ChangePlace.
 */
using UnityEngine;
using System.Collections.Generic;

public class Solitaire2Foundation : MonoBehaviour {

	public delegate void Solitaire2FoundationCardAction(Card card);
	public static event Solitaire2FoundationCardAction OnCardAdded;
	public delegate void Solitaire2FoundationAction();
	public static event Solitaire2FoundationAction OnComplete;
    List<Card> cards;
    public List<Card> Cards { get { return cards; } }
    public Card TopCard { get { if(cards.Count==0) {return null;} return cards[cards.Count-1]; } }
	public EmptyColumn EmptyColumn { get { return emptyColumn; } }
	EmptyColumn emptyColumn;


	void Awake() {
		cards = new List<Card>();
		emptyColumn = transform.Find("EmptyColumn").GetComponent<EmptyColumn>();
	}


    public void Add(Card card) {
        cards.Add(card);
        card.transform.parent = this.transform;
        card.GetComponent<Solitaire2Card>().Reveal();
        foreach(Card c in cards) {
            c.GetComponent<Solitaire2Card>().IsTop = false;
        }
        card.GetComponent<Solitaire2Card>().IsTop = true;
        RefreshCardPosition(card, cards.Count);
		if(OnCardAdded!=null) OnCardAdded(card);
		// The comparison is exact, so only the card that brings the pile to 12 raises OnComplete.
		if(cards.Count==12 && OnComplete!=null) OnComplete();
		Camera.main.GetComponent<CameraShake>().shake = 0.8f;
	}

	/// <summary>
	/// Clears the card's column link and gives IsTop to the new last card, if there is one.
	/// </summary>
	public void Remove(Card card) {
		cards.Remove(card);
		card.GetComponent<Solitaire2Card>().Column = null;

        foreach (Card c in cards)
        {
            c.GetComponent<Solitaire2Card>().IsTop = false;
        }

        if (cards.Count > 0)
        {
            cards[cards.Count - 1].GetComponent<Solitaire2Card>().IsTop = true;
        }
	}

    void RefreshCardPosition(Card card, int offset)
    {
        // When the 0.5 s move ends, iTween calls ChangePlace on this object with the card's
        // component. The fifth card rises to y 0.5.
        iTween.MoveTo(card.gameObject, iTween.Hash("x", 0, "y", offset*0.1f, "z", 0, "isLocal", true, "time", 0.5f, "oncomplete", "ChangePlace", "oncompleteparams", card.transform.GetComponent<Solitaire2Card>(), "oncompletetarget", gameObject));
    }

	void ChangePlace(Solitaire2Card scard) {
		scard.Place = Solitaire2CardPlace.Foundation;
	}
}
