/*
 * Lays out table cards in a two-row grid from their slot numbers, sliding each into place and
 * turning it face up; cards without BaCard stay put.
 */
using UnityEngine;

public class BaView : CardStackView
{
    public float columnWidth = 10f;
    public float lineHeight = 10f;

    public override void Refresh()
    {
        int position = 0;
        float columnPosition = 0f;
        float linePosition = 0f;

        foreach (Card item in cardStack.Cards)
        {
            BaCard baCard = item.GetComponent<BaCard>();

            if (baCard != null)
            {
                position = baCard.CardPosition;
                // Integer division pairs slots into columns. Slot 5 goes to column 2, which is x =
                // 2 × columnWidth. Even slots sit on the row at lineHeight and odd slots on row 0.
                columnPosition = position / 2;
                linePosition = 0f;

                if (position % 2 == 0)
                {
                    linePosition = this.lineHeight;
                }

                // When the move ends, iTween calls SmashInBa on the card.
                iTween.MoveTo(item.gameObject, iTween.Hash("x", columnPosition * this.columnWidth, "y", item.transform.position.y, "z", linePosition, "isLocal", true, "oncomplete", "SmashInBa", "time", .5f));
                iTween.RotateTo(item.gameObject, iTween.Hash("x", -90, "y", 180, "easeType", "easeInOutBack"));
            }
        }
    }
}
