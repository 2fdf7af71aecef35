/*
 * Marks a card that lies on the table: it stores the slot the table gave it and, when Choose is
 * called, raises the static OnCardChosen event with the Card it cached at Start.
 */
using UnityEngine;

public class BaCard : MonoBehaviour
{
    private Card card;
    private int cardPosition;
    public delegate void ChooseAction(Card cardChosen);
    public static event ChooseAction OnCardChosen;

    public int CardPosition
    {
        get
        {
            return this.cardPosition;
        }
        set
        {
            this.cardPosition = value;
        }
    }

    void Start()
    {
        this.card = this.GetComponent<Card>();
    }

    public void Choose()
    {
        if (BaCard.OnCardChosen != null)
        {
            BaCard.OnCardChosen(this.card);
        }
    }
}
