/*
 * Lays out a player's hand in a row along local X, spaced by cardOffset and tweened into place,
 * and turns each card face by side: X rotation 90 for the computer, -90 otherwise.
 */
using UnityEngine;

public class HandView : CardStackView
{
	private Player player;
	public float cardOffset = 3f;


	protected override void OnAwake () {
		player = GetComponent<Player>();
		base.OnAwake();
	}

	public override void Refresh()
	{
		int cardIndex = 0;
		// For all actual cards of the controller
		foreach(Card card in cardStack.Cards)
		{
			// Position view
			if(Camera.main.aspect < .7f && Screen.orientation == ScreenOrientation.Portrait) {
				Vector3 position = player.transform.position;
				position.x = 8.7f;
				if(player.isComputer)
					position.x = -8.7f;
				player.transform.position = position;
				cardOffset = 2.5f;
			}
			if(player.isComputer) {
				// For example, the third card (index 2) with offset 3 goes to local x = -6.
				iTween.MoveTo(card.gameObject,iTween.Hash("x",(-cardIndex*cardOffset),"y",0,"z",0, "isLocal",true));
			} else {
				iTween.MoveTo(card.gameObject,iTween.Hash("x",(-cardIndex*cardOffset),"y",0,"z",0, "isLocal",true));
			}
			float zRotation = -90f;
			if(player.isComputer) zRotation = 90f;
			card.gameObject.transform.localRotation = Quaternion.Euler (zRotation,180,0);
			cardIndex++;
		}
	}
}
