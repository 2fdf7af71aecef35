/*
 * Raises a static event with this game object when the mouse clicks it.
 */
using UnityEngine;

public class CardLevel : MonoBehaviour {

	public int level;

	public delegate void CardLevelAction(GameObject card);
	public static event CardLevelAction OnClicked;

	void OnMouseUpAsButton()
	{
		if (OnClicked != null) {
			OnClicked(gameObject);
		}
	}
}
