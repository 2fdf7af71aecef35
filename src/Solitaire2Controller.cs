/*
 * Runs one game of the month-card solitaire: it builds and shuffles the deck, deals into the
 * columns over several frames, then raises OnStart to open play. Input arrives through static
 * events (clicks, drops, drags, empty-deck clicks and orientation changes). Each handler checks
 * the placement rules before moving cards between deck, waste, columns and foundations. Points
 * build up in one total that is reported through OnPoints. Elapsed time ticks every frame until
 * victory, and victory is checked each time a foundation receives a card.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class Solitaire2Controller : MonoBehaviour {

    public delegate void Solitaire2Action();
    public static event Solitaire2Action OnStart;
    public delegate void Solitaire2ScoreAction(int points);
    public static event Solitaire2ScoreAction OnVictory;
    public static event Solitaire2ScoreAction OnPoints;
    public delegate void Solitaire2TimeAction(float time);
    public static event Solitaire2TimeAction OnTime;

    public Deck deck;
    public Solitaire2Waste waste;
    public List<Solitaire2Column> columns;
    public List<Solitaire2Foundation> foundations;

    /// <summary>
    /// Stops the clock once victory is reached. The elapsed time also divides the victory bonus.
    /// </summary>
    bool isFinished = false;
    int points;
    float time;


    /// <summary>
    /// Each card gets its Solitaire2Card component before dealing, because the columns' Add reads
    /// that component.
    /// </summary>
    void Start() {
        deck.Create();
        deck.Shuffle();
        foreach (Card c in deck.Cards)
        {
            c.gameObject.AddComponent<Solitaire2Card>();
            c.transform.localScale = new Vector3(2.1f, 2.1f, 2.1f);
        }

        StartCoroutine(PlaceCardsCoroutine());
    }

	void OnEnable() {
		HandCardEventManager.OnClick += OnCardClicked;
		DragAndDrop.OnDrop += OnDrop;
        Solitaire2EmptyDeck.OnClick += OnEmptyDeckClicked;
        Solitaire2Card.OnCardDragged += OnCardDragged;
        Solitaire2Foundation.OnCardAdded += CheckVictory;
        Solitaire2LayoutOrientation.OnOrientationChange += OnOrientationChange;
	}
        
    void OnDisable() {
        HandCardEventManager.OnClick -= OnCardClicked;
        DragAndDrop.OnDrop -= OnDrop;
        Solitaire2EmptyDeck.OnClick -= OnEmptyDeckClicked;
        Solitaire2Card.OnCardDragged -= OnCardDragged;
        Solitaire2Foundation.OnCardAdded -= CheckVictory;
        Solitaire2LayoutOrientation.OnOrientationChange -= OnOrientationChange;
    }

    void Update() {
        if (!isFinished)
        {
            // Elapsed seconds are reported every frame so that a clock display can follow them.
            time += Time.deltaTime;
            if (OnTime != null) OnTime(time);
        }
    }

    /// <summary>
    /// Deals column by column with a 0.03 s pause per card and reveals only the card that fills a
    /// column to its initialCardNumber, so a column of 4 gets four cards with just the fourth face
    /// up.
    /// </summary>
    IEnumerator PlaceCardsCoroutine()
    {
        foreach (Solitaire2Column c in columns)
        {
            for (int i = 0; i < c.initialCardNumber; i++)
            {
                Card card = deck.TakeFirstCard();
                c.Add(card);
                yield return new WaitForSeconds(0.03f);
                if (c.Cards.Count == c.initialCardNumber)
                {
                    card.GetComponent<Solitaire2Card>().Reveal();
                }
            }
        }

        // Columns ignore start-gated effects until this fires. The analytics event is sent only
        // when OnStart has a listener.
        if (OnStart != null)
        {
            OnStart();
            Analytics.CustomEvent("Solitaire2Start", new Dictionary <string,object> {});
        }
    }


    /// <summary>
    /// A face-down top card of a column is turned over for 5 points, while a card still in the deck
    /// instead draws into the waste. Any other click does nothing.
    /// </summary>
    void OnCardClicked(Card card) {
		if(Debug.isDebugBuild) Debug.Log("oncardclicked");
        Solitaire2Card scard = card.GetComponent<Solitaire2Card>();
        
        // The TopCard test keeps face-down cards that lie under other cards from being turned.
        if(scard.Place==Solitaire2CardPlace.Column && scard.Column!=null && scard.Column.TopCard==card && !scard.IsReveal) {
            scard.Reveal();
            GivePoints(5);
        }

        else if(scard.Place==Solitaire2CardPlace.Deck) {
            StartCoroutine(ThreeCardInWaste());
        }
    }

    /// <summary>
    /// Recycles the waste: each waste card is hidden, marked as a deck card and handed back to the
    /// deck in waste order, then the waste list is emptied and a fresh draw follows.
    /// </summary>
    void OnEmptyDeckClicked() {
        if (Debug.isDebugBuild) Debug.Log("emptyDeckClicked");
        foreach (Card c in waste.Cards)
        {
            c.GetComponent<Solitaire2Card>().IsReveal = false;
            c.GetComponent<Solitaire2Card>().Place = Solitaire2CardPlace.Deck;
            c.GetComponent<Solitaire2Card>().IsTop = false;
            deck.Add(c);
        }

        for(int i=0; i<waste.Cards.Count; i++)
        {
            waste.Remove(waste.Cards[i]);
        }
        waste.Cards.Clear();
        StartCoroutine(ThreeCardInWaste());
    }

    /// <summary>
    /// Draws up to three cards, or fewer when the deck is short: with 2 left, 2 are drawn 0.2 s
    /// apart. The loop also stops if the deck empties partway through a draw.
    /// </summary>
    IEnumerator ThreeCardInWaste()
    {
        int nbCards = 3;
        if (deck.Cards.Count < 3) nbCards = deck.Cards.Count;
        for (int i = 0; i < nbCards && deck.Cards.Count > 0; i++)
        {
            waste.Add(deck.TakeFirstCard());
            yield return new WaitForSeconds(0.2f);
        }
    }


    /// <summary>
    /// Columns are tried before foundations, and the first matching target wins.
    /// </summary>
    void OnDrop(Card card, Vector3 initialPosition) {
        Solitaire2Card scardDropped = card.GetComponent<Solitaire2Card>();

        if(scardDropped.CanBeDragged()) {
            bool addedToColumn = false;

            foreach(Solitaire2Column c in columns) {
                Card topCard = c.TopCard;

                // A column takes a card one month below its hovered, revealed top card, or a
                // December on a hovered empty column, so columns build downward from December.
                if((topCard!=null && topCard!=card && topCard.GetComponent<Solitaire2Card>().MouseOver && topCard.GetComponent<Solitaire2Card>().IsReveal && topCard.Month==(card.Month+1))
                    || (topCard==null && c.Cards.Count==0 && c.EmptyColumn.MouseOver && card.Month==Month.December)
                ) {
                    AddCardToColumn(card, c);
                    addedToColumn = true;
                    break;
                }
            }

            // Only a card with nothing above it may go to a foundation. Foundations build upward
            // from January one month at a time.
            if(!addedToColumn && scardDropped.IsTop) {

                foreach(Solitaire2Foundation f in foundations) {
                    Card topCard = f.TopCard;

                    if((topCard!=null && topCard!=card && topCard.GetComponent<Solitaire2Card>().MouseOver && topCard.Month==(card.Month-1))
                        || (topCard==null && f.Cards.Count==0 && f.EmptyColumn.MouseOver && card.Month==Month.January)
                    ) {
                        AddCardToFoundation(card, f);
                        addedToColumn = true;
                        break;
                    }
                }
            }


            // A rejected drop tweens the card back, in world space, to where the drag began.
            if(!addedToColumn) {
                iTween.MoveTo(card.gameObject, iTween.Hash("x",initialPosition.x, "y",initialPosition.y, "z",initialPosition.z, "isLocal",false, "time",0.1f));
            }
        }
    }

    /// <summary>
    /// A move inside the tableau carries every card stacked above the dragged one and scores
    /// nothing. Those cards are re-added in order so the run keeps its sequence. A card from the
    /// waste scores 5.
    /// </summary>
    void AddCardToColumn(Card card, Solitaire2Column column) {
        Solitaire2Card scard = card.GetComponent<Solitaire2Card>();

        if(scard.Place==Solitaire2CardPlace.Column) {
            Solitaire2Column initialColumn = scard.Column;
            // Taken before the card is removed, because afterwards the card is no longer in the
            // list and CardsOnTop would return nothing.
            List<Card> cardsOnTop = initialColumn.CardsOnTop(card);
            if(initialColumn!=null) initialColumn.Remove(card);

            column.Add(card);

            foreach(Card c in cardsOnTop) {
                initialColumn.Remove(c);
                column.Add(c);
            }
        }

        else if(scard.Place==Solitaire2CardPlace.Waste) {
            waste.Remove(card);
            column.Add(card);
            GivePoints(5);
        }
    }

    /// <summary>
    /// A card from either source, column or waste, scores 10 points.
    /// </summary>
    void AddCardToFoundation(Card card, Solitaire2Foundation foundation) {
        Solitaire2Card scard = card.GetComponent<Solitaire2Card>();

        if(scard.Place==Solitaire2CardPlace.Column) {
            Solitaire2Column initialColumn = scard.Column;
            if(initialColumn!=null) initialColumn.Remove(card);

            foundation.Add(card);
            GivePoints(10);
        }

        else if(scard.Place==Solitaire2CardPlace.Waste) {
            waste.Remove(card);
            foundation.Add(card);
            GivePoints(10);
        }
    }

    /// <summary>
    /// Pulses the top cards that could take the dragged card. It uses the month tests that OnDrop
    /// applies but skips the hover checks, and empty targets get no hint.
    /// </summary>
    void OnCardDragged(Card card) {
        //Hint the columns the card can go on
        foreach(Solitaire2Column c in columns) {
            if(c.TopCard!=null && c.TopCard.Month==(card.Month+1) && c.TopCard.GetComponent<Solitaire2Card>().IsReveal)
                iTween.PunchScale(c.TopCard.gameObject, iTween.Hash("x",2, "y",2, "z",2, "easeType","easeOutElastic", "time",2f));
        }

        //Hint the foundations the card can go on
        foreach(Solitaire2Foundation f in foundations) {
            if(f.TopCard!=null && f.TopCard.Month==(card.Month-1))
                iTween.PunchScale(f.TopCard.gameObject, iTween.Hash("x",2, "y",2, "z",2, "easeType","easeOutElastic", "time",2f));
        }
    }


    /// <summary>
    /// Victory needs every foundation to hold at least 12 cards.
    /// </summary>
    void CheckVictory(Card card) {
        bool victory = true;
        foreach (Solitaire2Foundation f in foundations)
        {
            if (f.Cards.Count < 12)
            {
                victory = false;
                break;
            }
        }

        if (victory)
        {
            isFinished = true;
            // The bonus is 700000 divided by the elapsed seconds, rounded, so a win in 350 s adds
            // 2000.
            GivePoints(System.Convert.ToInt32(700000f / time));
            Dictionary<string, System.Object> param = new Dictionary<string, System.Object>();
            // The analytics event and OnVictory both report the total after the bonus.
            param.Add("points", points);

            Analytics.CustomEvent("Solitaire2Victory", param);
            if (OnVictory != null) OnVictory(points);
        }

    }


    /// <summary>
    /// Keeps the running total and passes that total, not the increment, to listeners.
    /// </summary>
    void GivePoints(int pts)
    {
        points += pts;
        if (OnPoints != null) OnPoints(points);
    }



    /// <summary>
    /// Repositions the layout for the new screen shape. In portrait, columns sit 3.5 units apart
    /// from x 2 and the foundations form a row further along z. In landscape, columns sit 5 apart
    /// and the foundations stack 8 units apart along z to one side. The column container is moved
    /// through the first column's parent, so the columns list must not be empty.
    /// </summary>
    void OnOrientationChange(Orientation o)
    {
        if(o==Orientation.Portrait)
        {
            for(int i=0; i<columns.Count; i++)
            {
                columns[i].transform.localPosition = new Vector3(2+(i*3.5f), 0, 0);
            }
            columns[0].transform.parent.localPosition = new Vector3(-24,30,44);
            deck.transform.Find("EmptyDeck").localScale = new Vector3(1.3f, 1.3f, 1.3f);
            deck.transform.localPosition = new Vector3(-4, 30, 47);
            waste.transform.localPosition = new Vector3(-7.5f, 30, 47);
            for(int i=0; i<foundations.Count; i++)
            {
                foundations[i].transform.Find("EmptyColumn").localScale = new Vector3(1.3f, 1.3f, 1.3f);
                foundations[i].transform.localPosition = new Vector3(2 + (i * 3.5f), 0, 24.5f);
            }
        }
        else
        {
            for (int i = 0; i < columns.Count; i++)
            {
                columns[i].transform.localPosition = new Vector3(i * 5, 0, 0);
            }
            columns[0].transform.parent.localPosition = new Vector3(-25, 30, 49);
            deck.transform.Find("EmptyDeck").localScale = new Vector3(2f, 2f, 2f);
            deck.transform.localPosition = new Vector3(9, 30, 30);
            waste.transform.localPosition = new Vector3(8.6f, 30, 39);
            for (int i = 0; i < foundations.Count; i++)
            {
                foundations[i].transform.Find("EmptyColumn").localScale = new Vector3(1.8f, 1.8f, 1.8f);
                foundations[i].transform.localPosition = new Vector3(-10, 0, -3+ (i * 8));
            }
        }
    }
}
