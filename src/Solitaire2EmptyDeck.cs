/*
 * Raises OnClick when the empty-deck spot is clicked and released.
 */
using UnityEngine;

public class Solitaire2EmptyDeck : MonoBehaviour {

	public delegate void EmptyDeckAction();
	public static event EmptyDeckAction OnClick;

	void OnMouseUpAsButton() {
		if(OnClick!=null) OnClick();
	}
}
