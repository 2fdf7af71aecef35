using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A service to manage and organize all setup operations like create the deck, distribute cards etc.
/// </summary>
public class KoiKoiMultiplayerSetupService
{

    /// <summary>
    /// Declare a function that doesn't return a value and that doesn't take any argument.
    /// Use this to communicate with the graphic UI about setup operations.
    /// </summary>
    public delegate void SetupAction();

    /// <summary>
    /// The event will be fired when a card is given to a player.
    /// </summary>
    public static event SetupAction OnCardGiven;

    /// <summary>
    /// The game controller to manage.
    /// </summary>
    private KoiKoiMultiplayerController controller;

    /// <summary>
    /// Initializes a new instance of the <see cref="KoiKoiMultiplayerSetupService"/> class.
    /// </summary>
    /// <param name="ctrl">The game controller to manage.</param>
    public KoiKoiMultiplayerSetupService(KoiKoiMultiplayerController ctrl)
    {
        controller = ctrl;
    }

    /// <summary>
    /// Prepare or reset the game.
    /// </summary>
    public void Prepare()
    {
        if (Debug.isDebugBuild) { Debug.Log("Prepare"); }
        controller.ba.Clear();

        controller.player.playerZone.Clear();
        controller.player.IsRoundWinner = false;
        controller.player.RoundPoints = 0;
        controller.player.RoundNarutomakis = 0;
        controller.player.Hand.Clear();

        controller.opponent.playerZone.Clear();
        controller.opponent.IsRoundWinner = false;
        controller.opponent.RoundPoints = 0;
        controller.opponent.RoundNarutomakis = 0;
        controller.opponent.Hand.Clear();
    }

    /// <summary>
    /// Create new instance of all koi-koi cards and shuffle they.
    /// </summary>
    public void CreateDeck()
    {
        if (controller.player.IsHost)
        {
            if (Debug.isDebugBuild) { Debug.Log("CreateDeck"); }
            if (Debug.isDebugBuild) { Debug.Log(controller.deck); }
            controller.deck.Clear();
            if (Debug.isDebugBuild) { Debug.Log(controller.deck); }
            controller.deck.Create();
            controller.deck.Shuffle();

            var cardsId = new List<int>();

            foreach (Card card in controller.deck.Cards)
            {
                cardsId.Add(card.Id);
            }

            byte[] message = KoiKoiMultiplayerMessageFormatter.UpdateDeckMessage(cardsId);
            
            KoiKoiMultiplayerManager.Instance.SendMessageToParticipant(controller.opponent.ParticipantId, message);
        }
    }

    /// <summary>
    /// Create ba and give to all players their cards.
    /// </summary>
    public void GivePlayersCardsAndCreateBa()
    {
        if (Debug.isDebugBuild) { Debug.Log("CreateBa"); }

        GivePlayersCards();
    }

    /// <summary>
    /// Distribute cards to players.
    /// </summary>
    private void GivePlayersCards()
    {
        if (Debug.isDebugBuild) { Debug.Log("GivePlayersCards"); }
        controller.StartCoroutine(DistributeCards());
    }

    private IEnumerator DistributeCards()
    {
        var host = controller.opponent;
        var nonHost = controller.player;

        if (controller.player.IsHost)
        {            
            host = controller.player;
            nonHost = controller.opponent;
        }

        //8 cards one by one for P1
        for (int i = 0; i < 8; i++)
        {
            if (OnCardGiven != null) { OnCardGiven(); }
            host.Hand.Add(controller.deck.TakeFirstCard());
            yield return new WaitForSeconds(.1f);
        }

        host.Hand.RefreshView();

        //8 cards one by one for P2
        for (int i = 0; i < 8; i++)
        {
            if (OnCardGiven != null) { OnCardGiven(); }
            nonHost.Hand.Add(controller.deck.TakeFirstCard());
            yield return new WaitForSeconds(.1f);
        }
        
        nonHost.Hand.RefreshView();

        CheckHands();
    }

    private IEnumerator CreateBaCoroutine()
    {
        for (int i = 0; i < controller.ba.cardsNumber; i++)
        {
            Card c = controller.deck.TakeFirstCard();
            Vector3 pos = c.gameObject.transform.position;
            pos.y = 0.1f;
            c.gameObject.transform.position = pos;
            controller.ba.Add(c);
            yield return new WaitForSeconds(.2f);
        }

        if (controller.ba.MustRedeal())
        {
            Prepare();
            CreateDeck();
            controller.DealFromHostDeck(GivePlayersCardsAndCreateBa);
        }
        else
        {
            controller.BonusMultiplier = 1;
            controller.CurrentPlayerMustPlay();
        }
    }

    private void CheckHands()
    {
        bool valid = true;

        // Check if one of the hands has four or more cards of matching month. If yes, all hands are dismissed
        List<Month> completedMonths = controller.player.Hand.CompleteMonths();

        if (completedMonths.Count > 0 || controller.player.Hand.CountPairs() == 4)
        {
            valid = false;
        }

        completedMonths = controller.opponent.Hand.CompleteMonths();

        if (completedMonths.Count > 0 || controller.opponent.Hand.CountPairs() == 4)
        {
            valid = false;
        }

        if (valid)
        {
            controller.StartCoroutine(CreateBaCoroutine());
        }
        else
        {
            // Reset the round in consequence
            Prepare();
            CreateDeck();
            controller.DealFromHostDeck(GivePlayersCardsAndCreateBa);
        }
    }
}
