/*
 * Stacks deck cards in list order with the first card highest: card i sits at y = (count − i) ×
 * 0.036, so 3 cards sit at 0.108, 0.072 and 0.036. In solitaire after set-up the move is tweened
 * over 0.3 s; otherwise it snaps. Rotation always snaps to 90° on x.
 */
using UnityEngine;

public class DeckView : CardStackView
{
    public bool isInitialisation;
    public bool isSolitaire;

    public override void Refresh()
    {
        for (int i = 0; i < this.cardStack.Cards.Count; ++i)
        {
            Card card = this.cardStack.Cards[i];

            if (!this.isInitialisation && this.isSolitaire)
            {
                iTween.MoveTo(card.gameObject, iTween.Hash("x", 0, "y", (this.cardStack.Cards.Count - i) * 0.036f, "z", 0, "isLocal", true, "time", .3f));
            }
            else
            {
                card.gameObject.transform.localPosition = new Vector3(0, (this.cardStack.Cards.Count - i) * 0.036f, 0);
            }
            
            card.gameObject.transform.localRotation = Quaternion.Euler(90, 0, 0);
        }
    }
}
