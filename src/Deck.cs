/*
 * Builds a full deck by creating one card per prefab and adding each one. It then checks the
 * deck's makeup, either the full four-cards-per-month deck or the twenty-card seotda deck, and
 * logs the result only in debug builds. While the cards are created, DeckView's isInitialisation
 * flag is set, so every Add snaps the cards into place instead of tweening them. SortDeckByCardsId
 * replaces the order with a given sequence of ids.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Deck : CardStack
{
    public GameObject[] cardsPrefab;
    public bool isSeotda = false;

    public override void Add(Card card)
    {
        // A duplicate id is only logged, and the card is still added.
        if (this.HasCard(card.Id) && Debug.isDebugBuild)
        {
            Debug.LogError("Même carte : " + card.Id);
        }

        base.Add(card);
    }

    public void Create()
    {
        // The object must carry a DeckView, or GetComponent returns null and this throws.
        this.GetComponent<DeckView>().isInitialisation = true;

        foreach (GameObject prefab in this.cardsPrefab)
        {
            GameObject card = GameObject.Instantiate(prefab);
            Card cardScript = card.GetComponent<Card>();
            this.Add(cardScript);
        }

        if (this.isSeotda)
        {
            this.CheckSeotdaDeck();
        }
        else
        {
            this.CheckCompleteDeck();
        }

        this.GetComponent<DeckView>().isInitialisation = false;
    }

    private void CheckCompleteDeck()
    {
        bool ok = true;

        foreach (Month month in Enum.GetValues(typeof(Month)))
        {
            if (this.MonthCards(month).Count != 4)
            {
                ok = false;
            }
        }

        if (!ok)
        {
            if (Debug.isDebugBuild)
            {
                Debug.LogError("Erreur dans la composition du deck.");
            }
        }
        else
        {
            if (Debug.isDebugBuild)
            {
                Debug.Log("Le deck est ok !");
            }
        }

        // Checks ids 0 through 47, and each id that is absent is logged in debug builds.
        for (int i = 0; i < 48; ++i)
        {
            if (!this.HasCard(i))
            {
                if (Debug.isDebugBuild)
                {
                    Debug.LogError("Manque la carte " + i);
                }
            }
        }
    }

    private void CheckSeotdaDeck()
    {
        bool ok = true;

        if (this.Cards.Count != 20)
        {
            ok = false;
        }

        foreach (Month month in Enum.GetValues(typeof(Month)))
        {
            // In a seotda deck, November and December must be empty and every other month must
            // hold exactly two cards; the count checked above must also be 20.
            if (month == Month.November || month == Month.December)
            {
                if (this.MonthCards(month).Count != 0)
                {
                    ok = false;
                }
            }
            else if (this.MonthCards(month).Count != 2)
            {
                ok = false;
            }
        }

        if (!ok)
        {
            if (Debug.isDebugBuild)
            {
                Debug.LogError("Erreur dans la composition du deck.");
            }
        }
        else
        {
            if (Debug.isDebugBuild)
            {
                Debug.Log("Le deck est ok !");
            }
        }
    }

    /// <summary>
    /// An id with no matching card adds null to the list, and cards whose ids are not listed drop
    /// out of Cards. The view is not refreshed.
    /// </summary>
    public void SortDeckByCardsId(List<int> cardsId)
    {   
        List<Card> cards = new List<Card>();

        foreach (int cardId in cardsId)
        {
            cards.Add(this.CardById(cardId));
        }

        this.Cards = cards;
    }
}
