/*
 * Raises the static OnClick event with this object's Card component whenever the object is
 * clicked.
 */
using UnityEngine;

public class CardTutorial : MonoBehaviour {
    public delegate void CardTutorialAction(Card card);
    public static event CardTutorialAction OnClick;

    void OnMouseDown() {
        if (OnClick != null)
            OnClick(GetComponent<Card>());
    }
}
