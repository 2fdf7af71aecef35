/*
 * Ordered stack of Card components that owns its cards: it parents them, sets each card's
 * back-link, and refreshes the attached view after every change. Queries select cards by month, id
 * or points, and CountPairs and HasCompleteMonth support the redeal checks. Ba and Deck override
 * Add, Remove, Clear or Cards to add their own rules.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CardStack : MonoBehaviour
{
    /// <summary>
    /// When true, Shuffle does nothing, so the cards keep the order they were added in.
    /// </summary>
    public bool isTutorial = false;
    private CardStackView view;
    private List<Card> cards = new List<Card>();

    /// <summary>
    /// Virtual so that Ba can expose its slot order. The setter replaces the list wholesale and
    /// does not refresh the view.
    /// </summary>
    public virtual List<Card> Cards
    {
        get
        {
            return this.cards;
        }
        set
        {
            this.cards = value;
        }
    }

    void Awake()
    {
        this.view = this.GetComponent<CardStackView>();
    }

    public virtual void Add(Card card)
    {
        // The back-link set here is what lets Card.Remove find this stack.
        card.transform.parent = this.transform;
        this.cards.Add(card);
        card.CardStack = this;
        this.RefreshView();
    }

    public virtual void Remove(Card card)
    {
        this.cards.Remove(card);

        // The link is cleared only if it still points here, so a card already added to another
        // stack keeps its new link.
        if (card.CardStack == this)
        {
            card.CardStack = null;
        }

        this.RefreshView();
    }

    public virtual void Clear()
    {
        foreach (Card card in this.cards)
        {
            // A destroyed Unity object compares equal to null, so cards destroyed elsewhere are
            // skipped. Destroy takes effect at the end of the frame.
            if (card != null && card.gameObject != null)
            {
                UnityEngine.Object.Destroy(card.gameObject);
            }
        }

        this.cards.Clear();
        this.RefreshView();
    }

    public void Shuffle()
    {
        if (this.isTutorial == false)
        {
            // Runs five passes of a Fisher–Yates shuffle. With 3 cards, a pass swaps index 2 with
            // a random index from 0 to 2, then index 1 with one from 0 to 1.
            for (int i = 0; i < 5; ++i)
            {
                int cardsCount = this.cards.Count;
                while (cardsCount > 1)
                {
                    cardsCount--;
                    // The integer Range excludes its maximum, so + 1 lets a card stay where it is.
                    int random = UnityEngine.Random.Range(0, cardsCount + 1);
                    Card card = this.cards[random];
                    this.cards[random] = this.cards[cardsCount];
                    this.cards[cardsCount] = card;
                }
            }

            this.RefreshView();
        }
    }

    public Card TakeFirstCard()
    {
        // An empty stack gives null rather than throwing, so callers must check for it.
        if (this.cards.Count == 0)
        {
            return null;
        }

        Card card = this.cards[0];
        this.Remove(card);
        this.RefreshView();

        return card;
    }

    public bool HasMonthCard(Month month)
    {
        foreach (Card card in this.cards)
        {
            if (card.Month == month)
            {
                return true;
            }
        }

        return false;
    }

    public List<Card> MonthCards(Month month)
    {
        List<Card> cards = new List<Card>();

        foreach (Card card in this.cards)
        {
            if (card.Month == month)
            {
                cards.Add(card);
            }
        }

        return cards;
    }

    public List<Card> NotMonthCards(Month month)
    {
        List<Card> cards = new List<Card>();

        foreach (Card card in this.cards)
        {
            if (card.Month != month)
            {
                cards.Add(card);
            }
        }

        return cards;
    }

    /// <summary>
    /// Cards whose ids are in exceptCards are skipped. Card 32 is also returned when points is 1,
    /// whatever its own points value, so it can fall into two groups.
    /// </summary>
    public List<Card> CardsByPoints(int points, List<int> exceptCards = null)
    {
        List<Card> cards = new List<Card>();

        foreach (Card card in this.Cards)
        {
            if (exceptCards != null && exceptCards.Contains(card.id))
            {
                ; // nothing. except this card.
            }
            else if (card.Points == points)
            {
                cards.Add(card);
            }
            else
            {
                if (card.Id == 32 && points == 1)
                {
                    cards.Add(card);
                }
            }
        }

        return cards;
    }

    /// <summary>
    /// Scans the whole list and reports true if any card has the id.
    /// </summary>
    public bool HasCard(int cardId)
    {
        bool exist = false;

        foreach (Card card in this.cards)
        {
            if (card.Id == cardId)
            {
                exist = true;
            }
        }

        return exist;
    }

    /// <summary>
    /// An empty id list gives true.
    /// </summary>
    public bool HasCards(List<int> cardIds)
    {
        foreach (int cardId in cardIds)
        {
            if (!this.HasCard(cardId))
            {
                return false;
            }
        }

        return true;
    }

    public Card CardById(int cardId)
    {
        foreach (Card card in this.cards)
        {
            if (card.Id == cardId)
            {
                return card;
            }
        }

        return null;
    }

    /// <summary>
    /// Ids with no card are skipped, so the result follows the order of cardIds and can be shorter.
    /// </summary>
    public List<Card> CardsById(List<int> cardIds)
    {
        List<Card> cardsById = new List<Card>();

        foreach (int cardId in cardIds)
        {
            Card card = this.CardById(cardId);

            if (card != null)
            {
                cardsById.Add(card);
            }
        }

        return cardsById;
    }

    /// <summary>
    /// A month is complete only with exactly four cards in this stack.
    /// </summary>
    public bool HasCompleteMonth()
    {
        foreach (Month month in Enum.GetValues(typeof(Month)))
        {
            if (this.MonthCards(month).Count == 4)
            {
                return true;
            }
        }

        return false;
    }

    public List<Month> CompleteMonths()
    {
        List<Month> months = new List<Month>();

        foreach (Month month in Enum.GetValues(typeof(Month)))
        {
            if (this.MonthCards(month).Count == 4)
            {
                months.Add(month);
            }
        }

        return months;
    }

    /// <summary>
    /// Every month starts at 0, so a card whose month is not a defined enum value throws
    /// KeyNotFoundException. For example, months holding 2, 3 and 4 cards give 1 + 1 + 2 = 4 pairs,
    /// and a month with a single card adds nothing.
    /// </summary>
    public int CountPairs()
    {
        Dictionary<Month, int> occurences = new Dictionary<Month, int>();

        foreach (Month month in Enum.GetValues(typeof(Month)))
        {
            occurences.Add(month, 0);
        }

        foreach (Card card in this.Cards)
        {
            occurences[card.Month] = occurences[card.Month] + 1;
        }

        int pairs = 0;

        foreach (KeyValuePair<Month, int> item in occurences)
        {
            switch (item.Value)
            {
                case 2:
                case 3:
                    pairs++;
                    break;
                case 4:
                    pairs += 2;
                    break;
                default:
                    break;
            }
        }

        return pairs;
    }

    public void RefreshView()
    {
        if (this.view != null)
        {
            this.view.Refresh();
        }
    }
}
