/// <summary>
/// Keeps the table's cards in numbered slots from 0 to cardsMax − 1, held in a sorted dictionary so
/// that Cards lists them in slot order. Add puts a card in the lowest free slot, tags it with a
/// BaCard component that stores the slot, and then lets the base stack record it and refresh the
/// view. When every slot is taken, the card is dropped without any error. Remove frees the slot and
/// destroys the tag. MustRedeal checks the dealt table, and the indication methods scale cards to
/// show which ones match a month.
/// </summary>
public class Ba : CardStack
{
    public int cardsNumber = 8;
    public int cardsMax = 12;
    private System.Collections.Generic.SortedDictionary<int, Card> assignedPositions = new System.Collections.Generic.SortedDictionary<int, Card>();

    /// <summary>
    /// A new list is built from the slot map on every read, so edits to it do not change the table.
    /// Base members that read Cards (CardsByPoints, CountPairs) see slot order, while those reading
    /// the base list see insertion order; Add and Remove keep the two in step.
    /// </summary>
    public override System.Collections.Generic.List<Card> Cards
    {
        get
        {
            var cards = new System.Collections.Generic.List<Card>();

            foreach (System.Collections.Generic.KeyValuePair<int, Card> pair in this.assignedPositions)
            {
                cards.Add(pair.Value);
            }

            return cards;
        }
    }

    public override void Add(Card card)
    {
        // A result of -1 means all cardsMax slots are full; the card is then neither parented nor
        // recorded anywhere.
        int position = this.GetFirstFreePosition();

        if (position > -1)
        {
            // attach the card to the ba
            card.gameObject.transform.parent = this.gameObject.transform;
            card.gameObject.AddComponent<BaCard>();
            card.gameObject.GetComponent<BaCard>().CardPosition = position;

            // assign position
            this.assignedPositions.Add(position, card);

            base.Add(card);
        }
    }

    public override void Remove(Card card)
    {
        // Only cards on this table go further, because the slot is read from their BaCard
        // component, which a card never added here lacks.
        if (this.Cards.Exists(delegate(Card element) { return element == card; }))
        {
            // Unity destroys the component at the end of the frame, so GetComponent<BaCard> still
            // finds it until then.
            this.assignedPositions.Remove(card.gameObject.GetComponent<BaCard>().CardPosition);
            UnityEngine.Object.Destroy(card.gameObject.GetComponent<BaCard>());

            base.Remove(card);
        }
    }

    public override void Clear()
    {
        // The slot map is emptied before the base destroys the card objects, so Cards returns an
        // empty list straight away.
        this.assignedPositions.Clear();
        base.Clear();
    }

    public bool MustRedeal()
    {
        // CountPairs counts a month with 2 or 3 cards as one pair and a month with 4 as two. For
        // example, four months with two cards each give 4 and force a redeal, and four cards of
        // any one month also force one.
        if (this.CountPairs() == 4 || this.HasCompleteMonth())
        {
            return true;
        }

        return false;
    }

    private int GetFirstFreePosition()
    {
        for (int i = 0; i < this.cardsMax; ++i)
        {
            if (!this.assignedPositions.ContainsKey(i))
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Cards of the given month ease to full size and all others shrink to 0.6 over half a second,
    /// so the player sees which table cards match.
    /// </summary>
    public void IndicateCardsOfMonth(Month month)
    {
        foreach (Card card in this.Cards)
        {
            if (card.Month == month)
            {
                iTween.ScaleTo(card.gameObject, iTween.Hash("x", 1, "y", 1, "z", 1, "easeType", "easeInOutBack", "time", .5f));
            }
            else
            {
                iTween.ScaleTo(card.gameObject, iTween.Hash("x", .6, "y", .6, "z", .6, "easeType", "easeInOutBack", "time", .5f));
            }
        }
    }

    /// <summary>
    /// Returns every table card to full size and undoes IndicateCardsOfMonth.
    /// </summary>
    public void NoIndication()
    {
        foreach (Card card in this.Cards)
        {
            iTween.ScaleTo(card.gameObject, iTween.Hash("x", 1, "y", 1, "z", 1, "easeType", "easeInOutBack", "time", .5));
        }
    }
}
