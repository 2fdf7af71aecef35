/*
 * Routes clicks on a hand card to the Player on the card's parent if there is one, or else to the
 * static OnClick event.
 */
using UnityEngine;

public class HandCardEventManager : MonoBehaviour {

	public delegate void CardEventAction(Card card);
	public static event CardEventAction OnClick;

	Card card;

	void Start () {
		card = GetComponent<Card>();
	}

	void OnMouseUpAsButton() 
	{
		if(Debug.isDebugBuild)
			Debug.Log ("Click, Enabled : " + enabled);
		if (enabled) {
			// The parent is looked up on every click, so moving the card under another parent
			// changes who receives it.
			Player player = gameObject.transform.parent.GetComponent<Player>();
			if(player != null) {
				player.SelectCardFromHand (card);
			} else {
				if(OnClick != null) {
					OnClick(card);
				}
			}

		}
	}
}
