using UnityEngine;

public class Hand : CardStack {

	public override void Add(Card card) {
		// Enable check touch card
		card.gameObject.GetComponent<HandCardEventManager>().enabled = true;
		// Continue adding
		base.Add(card);
	}

	public override void Remove(Card card) {
		if (Cards.Exists (element => element == card)) {	// Card is in player hand
			// Destroy card manager when adding to zone
			GameObject.Destroy (card.gameObject.GetComponent<HandCardEventManager>());
			// remove card
			base.Remove(card);
		}
	}
}
