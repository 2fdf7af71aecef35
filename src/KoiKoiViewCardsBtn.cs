/*
 * A toggle button that switches between showing the cards and showing the yakus, raising
 * OnViewCards or OnViewYakus on alternate clicks. While the cards are visible, it reads "OK" and
 * moves under the serialized canvas as its first sibling. Otherwise it goes back to its original
 * parent as the last sibling, with the localized label.
 */
using UnityEngine;
using UnityEngine.UI;

public class KoiKoiViewCardsBtn : MonoBehaviour {
    public delegate void KoiKoiViewCardsBtnAction();
    public static event KoiKoiViewCardsBtnAction OnViewCards;
    public static event KoiKoiViewCardsBtnAction OnViewYakus;

    [SerializeField]
    Transform canvas;
    /// <summary>
    /// Captured in Awake so the button can return here after it has been moved under the canvas.
    /// </summary>
    Transform parent;

    Text text;

    bool cardsAreVisible;

    void Awake () {
        parent = transform.parent;
        text = GetComponentInChildren<Text> ();
    }

    void Start() {
        text.text = Lang.Str ("view_cards");
    }

    /// <summary>
    /// The event is picked from the state before the flip: the first click raises OnViewCards, the
    /// second raises OnViewYakus, and so on.
    /// </summary>
    public void Click () {
        if(!cardsAreVisible) {
            if(OnViewCards != null)
                OnViewCards();
        }
        else {
            if (OnViewYakus != null)
                OnViewYakus();
        }
        cardsAreVisible = !cardsAreVisible;
        if(cardsAreVisible) {
            text.text = "OK";
            transform.SetParent(canvas);
            transform.SetAsFirstSibling();
        }
        else {
            text.text = Lang.Str("view_cards");
            transform.SetParent(parent);
            transform.SetAsLastSibling();
        }
    }
}
