/*
 * Lays out the captured cards in groups by point value (1, 5, 10, 20). Each card is scaled to 0.6,
 * turned face-up and tweened to a local position based on its group and its index in that group.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(CardStack))]
public class PlayerZoneView : CardStackView {

    public float cardOffset = 2f;

    List<int> pointsType;

    void Start() {
        // The index i in Refresh follows this order, and the layout branches depend on it.
        pointsType = new List<int> { 1, 5, 10, 20 };
    }

    public override void Refresh() {
        int i = 0;
        foreach (int points in pointsType) {
            float x = 0;
            List<Card> groupCards = null;
            if (i == 0) {
                // For the 1-point group, a list holding 32 is passed as the second argument; the
                // other groups pass null.
                groupCards = cardStack.CardsByPoints(points, new List<int> {32});
            }
            else {
                groupCards = cardStack.CardsByPoints(points, null);
            }

            foreach (Card card in groupCards) {
                card.gameObject.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                card.gameObject.transform.rotation = Quaternion.Euler(-90f, 180f, 0f);
                // The 10- and 20-point groups start at x = 10. The 10-point group uses z = 0 and y
                // base 1, the 20-point group z = -4 and y base 1.02.
                if (i > 1) {
                    if (i == 2) {
                        iTween.MoveTo(card.gameObject, iTween.Hash("x", x * cardOffset + 10f, "y", x * 0.05 + 1, "z", -(i-2)*4, "isLocal", true));
                    }
                    else {
                        iTween.MoveTo(card.gameObject, iTween.Hash("x", x * cardOffset + 10f, "y", x * 0.05 + 1.02, "z", -(i-2)*4, "isLocal", true));
                    }
                }
                else if (i == 0) {
                    // From the eighth card on (x = 7), 1-point cards move to a second row at z =
                    // -1 and restart x at 0, so x = 7 gives local x 0 and y 1.35.
                    if (i == 0 && x > 6) {
                        iTween.MoveTo(card.gameObject, iTween.Hash("x", (x-7) * cardOffset, "y", x * 0.05 + 1, "z", -i*4-1, "isLocal", true));
                    }
                    else {
                        iTween.MoveTo(card.gameObject, iTween.Hash("x", x * cardOffset, "y", x * 0.05 + 1, "z", -i*4, "isLocal", true));
                    }
                    
                }
                else {
                    iTween.MoveTo(card.gameObject, iTween.Hash("x", x * cardOffset, "y", x * 0.05 + 1.02, "z", -i*4, "isLocal", true));
                }
                
                // Each further card in a group moves right by cardOffset and up by 0.05, so later
                // cards sit above earlier ones.
                x++;
            }

            i++;
        }
    }
}
