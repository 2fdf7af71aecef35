/*
 * Holds the solitaire rows and answers placement questions: where a dealt card goes, whether a
 * clicked card may be swapped, and how complete the layout is.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SolitaireGameZone : MonoBehaviour {

	public List<SolitaireGameZoneRow> rows;

	void Start() {
		float x = 0;
		foreach(SolitaireGameZoneRow row in rows) {
			
			iTween.MoveTo(row.gameObject, iTween.Hash("x", x, "y", 0, "z", 0, "isLocal", true, "time", 0.5f));
			x += 3.0f;
		}
	}

	/// <summary>
	/// Fills rows in list order; if every row is full, the card is not placed.
	/// </summary>
	public void Add(Card card) {
		foreach(SolitaireGameZoneRow row in rows) {
			if(!row.IsFull) {
				row.Add(card);
				break;
			}
		}
	}

	public void Remove(Card card) {
		foreach(SolitaireGameZoneRow row in rows) {
			row.Remove(card);
		}
	}

	public bool HasCard(Card card) {
		bool hasCard = false;
		foreach(SolitaireGameZoneRow row in rows) {
			if(row.HasCard(card)) {
				hasCard = true;
				break;
			}
		}
		return hasCard;
	}

	/// <summary>
	/// Allowed only if the clicked card's row does not already count it as good and that row
	/// accepts the played card.
	/// </summary>
	public bool IsOkToReplace(Card card, Card cardPlayed) {
		foreach(SolitaireGameZoneRow row in rows) {
			if(row.HasCard(card)) { 
				if(!row.GoodCards.Contains(card)) {
					if(RowCanHaveThisCard(row, cardPlayed)) {
						return true;
					}
				}
			}
		}
		return false;
	}

	public void ReplaceCards(Card card, Card newCard) {
		foreach(SolitaireGameZoneRow row in rows) {
			if(row.HasCard(card)) {
				int position = row.CardPosition(card);
				row.AddAt(newCard, position);
				row.Remove(card);
				break;
			}
		}
	}

	/// <summary>
	/// A row takes its own month. A row without a month takes a card only if no row has that month
	/// yet.
	/// </summary>
	public bool RowCanHaveThisCard(SolitaireGameZoneRow row, Card card) {
		bool ok = false;
		if(row.Month == card.Month) {
			ok = true;
		} else {
			if(row.Month != null) {
				if(row.Month != card.Month) {
					ok = false;
				}
			} 
			if(row.Month == null) {
				ok = true;
				foreach(SolitaireGameZoneRow r in rows) {
					if(r.Month == card.Month) {
						ok = false;
					}
				}
			}
		}
		return ok;
	}

	public bool IsCompleted() {
		bool completed = true;
		foreach(SolitaireGameZoneRow row in rows) {
			if(!row.IsCompleted) {
				completed = false;
				break;
			}
		}
		return completed;
	}

	public float PercentCompleted() {
		int count = 0;
		foreach(SolitaireGameZoneRow row in rows) {
			count += row.GoodCards.Count;
		}
		// The division is on integers before it becomes a float: 30 good cards give 3000 / 44 =
		// 68, not 68.18.
		return count * 100 / ((4*11) );
	}

}
