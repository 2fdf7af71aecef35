/*
 * Runs one game of month-matching solitaire. 44 shuffled cards are dealt into the game zone. The
 * loop then alternates between revealing the deck's top card and waiting for a click on a zone
 * card that card may replace. Each step is chained through iTween oncomplete callbacks that call
 * PlayerCardRevealed and CardRevealed by name, so renaming them breaks the chain. An empty deck
 * ends the game with a victory or defeat event.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class SolitaireController : MonoBehaviour {

	public delegate void SolitaireStartAction();
	public delegate void SolitaireVictoryAction(SolitaireGameZone sgz);
	public delegate void SolitaireDefeatAction(float percent);
	public delegate void SolitaireSoundAction();

	public static event SolitaireStartAction OnStart;
	public static event SolitaireVictoryAction OnVictory;
	public static event SolitaireDefeatAction OnDefeat;
	public static event SolitaireSoundAction OnCardRevealed;
	public static event SolitaireSoundAction OnNovemberCard;
	public static event SolitaireSoundAction OnCardThrown;

	public Deck deck;
	public SolitaireGameZone sgz;
	public SolitaireGameZoneRow novemberRow;
	public Sprite cardCanBeChosenSprite;

	/// <summary>
	/// True only between revealing a non-November card and the next accepted click, so clicks
	/// during tweens are ignored.
	/// </summary>
	private bool canPlay;
	private Card currentCard;

	void Start () {
		Screen.orientation = ScreenOrientation.Landscape;
		Analytics.CustomEvent("SolitaireStart", new Dictionary<string, object>());
		deck.Create();
		deck.Shuffle();
		StartCoroutine(PlaceCardsCoroutine());
	}

	void OnEnable() {
		HandCardEventManager.OnClick += OnCardClicked;
	}

	void OnDisable() {
		HandCardEventManager.OnClick -= OnCardClicked;
	}
		

	/// <summary>
	/// Deals 44 cards, the 4×11 that PercentCompleted counts against.
	/// </summary>
	IEnumerator PlaceCardsCoroutine() {
		int i = 0;
		while(i < 44) {
			sgz.Add(deck.TakeFirstCard());
			yield return new WaitForSeconds(0.03f);
			i ++;
		}
		yield return new WaitForSeconds(0.7f);
		RevealPlayerCard();
		if(OnStart != null) { OnStart(); }
	}

	/// <summary>
	/// A null card means the deck is empty and the game ends. Otherwise the card moves to the
	/// horizontal screen centre at world y 10, keeping its parent's z, then flips and calls
	/// PlayerCardRevealed.
	/// </summary>
	void RevealPlayerCard() {
		currentCard = deck.TakeFirstCard();
		if(currentCard == null) {
			CheckVictory();
		} else {
			if(OnCardRevealed != null) { OnCardRevealed(); }
			Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2, 0,0));
			pos.y = 10;
			pos.z = currentCard.transform.parent.position.z;
			iTween.MoveTo(currentCard.gameObject, iTween.Hash("x", pos.x, "y", pos.y, "z", pos.z, "easeType", "easeOutBack", "delay", 0.4f, "time", 0.7f));
			iTween.RotateTo(currentCard.gameObject, iTween.Hash("x", -90, "y", 180, "z", 0, "easeType", "easeInOutBack","delay", 1.0f, "time", 1.0f, "oncomplete","PlayerCardRevealed", "oncompletetarget", this.gameObject));
		}
	}

	void PlayerCardRevealed() {
		// November cards go straight to the November row, and the next card is revealed at once.
		if(currentCard.Month == Month.November) {
			iTween.RotateTo(currentCard.gameObject, iTween.Hash("x", -90, "y", 180, "z", 0, "easeType", "easeInOutBack","delay", 1.0f, "time", 1.0f));
			AddToNovemberRow(currentCard);
			RevealPlayerCard();
		} else {
			canPlay = true;
			foreach(SolitaireGameZoneRow row in sgz.rows) {
				// Face-down cards in rows that cannot take the current card are tinted red; the
				// others are reset to white.
				if(!sgz.RowCanHaveThisCard(row, currentCard)) {
					foreach(Card c in row.FaceDownCards) {
						c.transform.Find("Back").GetComponent<SpriteRenderer>().color = new Color(0.8f, 0.5f, 0.5f);
					}
				} else {
					foreach(Card c in row.FaceDownCards) {
						c.transform.Find("Back").GetComponent<SpriteRenderer>().color = new Color(1, 1, 1);
					}
				}
			}
		}
	}

	void OnCardClicked(Card card) {
		if(sgz.HasCard(card) && canPlay && sgz.IsOkToReplace(card, currentCard)) {
			if(Debug.isDebugBuild) { Debug.Log("ok"); }
			canPlay = false;
			iTween.RotateTo(card.gameObject, iTween.Hash("x", -90, "y", 180, "z", 0, "easeType", "easeInOutBack", "time", 1.0f, "oncomplete","CardRevealed", "oncompletetarget",this.gameObject, "oncompleteparams",card));
		}
	}

	void CardRevealed(Card card) {
		if(OnCardThrown != null) { OnCardThrown(); }
		// The played card takes the clicked card's place. The clicked card returns to the deck, or
		// to the November row if it is a November card.
		sgz.ReplaceCards(card, currentCard);
		if(card.Month != Month.November) {
			AddToDeck(card);
		} else {
			AddToNovemberRow(card);
		}
		RevealPlayerCard();
	}

	void AddToDeck(Card card) {
		sgz.Remove(card);
		deck.Add(card);
	}

	void AddToNovemberRow(Card card) {
		if(OnNovemberCard != null) { OnNovemberCard(); }
		novemberRow.Add(card);
	}

	void CheckVictory() {
		if(sgz.IsCompleted()) {
			SolitaireSave.SaveNewVictory();
			Analytics.CustomEvent("SolitaireVictory", new Dictionary<string, object>());
			if(Debug.isDebugBuild) { Debug.Log("Victoire"); }
			if(OnVictory != null) { OnVictory(sgz); }
		} else {
			Analytics.CustomEvent("SolitaireDefeat", new Dictionary<string, object>());
			if(Debug.isDebugBuild) { Debug.Log("Défaite"); }
			if(OnDefeat != null) { OnDefeat(sgz.PercentCompleted()); }
		}
	}

}
