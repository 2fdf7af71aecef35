/*
 * Runs a two-device koi-koi match in which both sides apply the same moves. The host is the side
 * listed first by the manager; after names are exchanged it sends starting coins and the round
 * count, builds the deck and decides oya, while the other side waits for the host's deck order.
 * Local plays arrive through Card and Player events and are sent to the opponent as messages;
 * received messages come back through the KoiKoiMultiplayerUpdateListener methods and run the same
 * PlayCard path. A turn goes hand card, deck reveal, yaku check, then either the next player or a
 * yaku animation whose koi-koi or stop choice continues or ends the round.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SceneManagement;

public class KoiKoiMultiplayerController : MonoBehaviour, KoiKoiMultiplayerUpdateListener
{
    public delegate void GameAction();
    public static event GameAction OnNewTurn;
    public static event GameAction OnPlayerTurn;

    public delegate void BonusAction(int bonus);
    public static event BonusAction OnBonus;

    public delegate void RoundAction(int round, int playerCoins, int opponentCoins);
    public static event RoundAction OnRoundStart;
    public static event RoundAction OnEndRound;
    public static event RoundAction OnGameStart;
    public static event RoundAction OnEndGame;

    public delegate void ChooseCardAction(Card card1, Card card2);
    public static event ChooseCardAction OnChooseACard;

    public delegate void KoiKoiMultiplayerAction();
    public static event KoiKoiMultiplayerAction OnKoiKoiReceived;
    public static event KoiKoiMultiplayerAction OnStopReceived;
    public static event KoiKoiMultiplayerAction OnPlayerIsAlone;

    public delegate void KoiKoiMultiplayerNameAction(string name);
    public static event KoiKoiMultiplayerNameAction OnPlayerName;
    public static event KoiKoiMultiplayerNameAction OnOpponentNameReceived;

    public Deck deck;
    public Ba ba;
    public KoiKoiMultiplayerPlayer player;
    public KoiKoiMultiplayerPlayer opponent;
    public int nbRounds = 6;

    //Variables
    Card cardPlayed;
    /// <summary>
    /// False while the hand card is resolved and true once the deck card is revealed; NextStep uses
    /// it to choose between revealing and checking yaku, and MoveCard uses it to choose the
    /// movement arc.
    /// </summary>
    bool playingFromDeck;
    int round = 1;
    /// <summary>
    /// koikoi counts koi-koi calls in this round; the effective multiplier is bonusMultiplier *
    /// (koikoi + 1), so a base of 2 with two calls gives 6.
    /// </summary>
    int bonusMultiplier = 1, koikoi;
    /// <summary>
    /// Holds whose turn it is: only a match with the local player's id makes the local player
    /// current, and any other value, including empty, selects the opponent.
    /// </summary>
    string currentParticipantId = string.Empty;
    KoiKoiMultiplayerPlayer lastWinner;
    KoiKoiMultiplayerServiceContainer container;
    bool isFinished;
    bool isStarted;
    /// <summary>
    /// nextDeck keeps deck ids that arrive before this side is ready, and onDeck keeps the
    /// continuation waiting for them; the deal runs only when both are set.
    /// </summary>
    List<int> nextDeck;
    System.Action onDeck;

    #region Players
    public string CurrentParticipantId
    {
        set
        {
            currentParticipantId = value;
        }
    }
    public KoiKoiMultiplayerPlayer CurrentPlayer
    {
        get
        {
            if (currentParticipantId == player.ParticipantId)
                return player;
            else
                return opponent;
        }
    }
    public KoiKoiMultiplayerPlayer LastWinner
    {
        get
        {
            return lastWinner;
        }
    }
    #endregion

    #region Round & Bonus
    public int BonusMultiplier
    {
        get
        {
            // The getter folds in the koi-koi count, while the setter stores only the base and
            // reports the combined value through OnBonus.
            return bonusMultiplier * (koikoi + 1);
        }
        set
        {
            bonusMultiplier = value;
            if (OnBonus != null)
                OnBonus(bonusMultiplier * (koikoi + 1));
        }
    }

    public int Round
    {
        get
        {
            return round;
        }
    }
    #endregion // Round

    void Awake()
    {
        if (Debug.isDebugBuild)
            Debug.Log(Social.localUser.image);

        container = GetComponent<KoiKoiMultiplayerServiceContainer>();
        // Registers this controller as the manager singleton's update listener so incoming
        // messages reach it; LeftRoomConfirmed clears it again.
        KoiKoiMultiplayerManager.Instance.updateListener = this;
    }

    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        UnityEngine.Analytics.Analytics.CustomEvent(
            "ScreenOrientation", new Dictionary<string, object>()
            {
                { "orientation", Screen.orientation}
            });

        InitPlayersParticipantId();
        player.IsRealPlayer = true;

        // Both sides start at 100 coins; on the non-host these are overwritten by the host's
        // initialisation message.
        player.Coins = 100;
        opponent.Coins = 100;

        if (OnPlayerName != null)
        {
            OnPlayerName(Social.localUser.userName);
        }

        // Asks the opponent for a name after half a second and then every second, until
        // PlayerNameReceived cancels the repetition.
        InvokeRepeating("AskForName", 0.5f, 1);
    }

    void AskForName()
    {
        Debug.Log("Ask for name");
        byte[] message = KoiKoiMultiplayerMessageFormatter.AskForNameMessage();
        KoiKoiMultiplayerManager.Instance.SendMessageToParticipant(opponent.ParticipantId, message);
    }

    public void SendName()
    {
        byte[] message = KoiKoiMultiplayerMessageFormatter.PlayerNameMessage(Social.localUser.userName);
        KoiKoiMultiplayerManager.Instance.SendMessageToParticipant(opponent.ParticipantId, message);
    }

    /// <summary>
    /// Init the participant id of the players
    /// </summary>
    void InitPlayersParticipantId()
    {
        // The opponent is the first participant whose id differs from the local one. The host is
        // whoever is first in AllPlayers, so both devices agree on the host as long as they see
        // the same order.
        player.ParticipantId = KoiKoiMultiplayerManager.Instance.LocalParticipantId();
        List<Participant> people = KoiKoiMultiplayerManager.Instance.AllPlayers();
        foreach (Participant participant in people)
        {
            if (participant.ParticipantId != player.ParticipantId)
            {
                opponent.ParticipantId = participant.ParticipantId;
                break;
            }
        }

        // The first participant of the list is the host
        if (player.ParticipantId == people[0].ParticipantId)
            player.IsHost = true;
        else
            opponent.IsHost = true;
    }

    public void InitialisationUpdateReceived(int hostCoins, int otherPlayerCoins, int nbRounds)
    {
        // The host sends its own coins first, so on this side they belong to the opponent, and the
        // second value belongs to the local player.
        opponent.Coins = hostCoins;
        player.Coins = otherPlayerCoins;
        this.nbRounds = nbRounds;

        if (OnGameStart != null)
            OnGameStart(1, player.Coins, opponent.Coins);

        StartRound();
    }

    public void PlayerNameReceived(string name)
    {
        // CancelInvoke with no arguments stops every pending Invoke on this behaviour, which ends
        // the AskForName loop.
        CancelInvoke();

        if(OnOpponentNameReceived != null)
        {
            OnOpponentNameReceived(name);
        }

        // Only the host starts the game; the isStarted flag in StartMultiplayerGame keeps repeated
        // name messages from starting it twice.
        if(player.IsHost)
        {
            StartMultiplayerGame();
        }
    }

    void StartMultiplayerGame()
    {
        if (player.IsHost && !isStarted)
        {
            isStarted = true;
            UnityEngine.Analytics.Analytics.CustomEvent("KoiKoiMultiplayerStart", new Dictionary<string, object>());

            // Coins are sent host-first; the receiver swaps them back into place in
            // InitialisationUpdateReceived.
            byte[] message = KoiKoiMultiplayerMessageFormatter.InitialisationMessage(player.Coins, opponent.Coins, nbRounds);
            KoiKoiMultiplayerManager.Instance.SendMessageToParticipant(opponent.ParticipantId, message);

            if (OnGameStart != null)
                OnGameStart(1, player.Coins, opponent.Coins);
            StartRound();
        }
    }

    #region Events
    void OnEnable()
    {
        KoiKoiMultiplayerOyaService.OnOya += OyaIsKnown;
        Card.OnPlayed += PlayCardFromHand;
        Player.OnCardSelected += OnHandCardSelected;
        Card.OnPlayedFromDeck += PlayCardFromDeck;
        KoiKoiYakuAnimationService.OnHiki += OnHiki;
        Card.OnMatched += GainCards;
        KoiKoiMultiplayerUIManager.OnKoiKoi += KoiKoi;
        KoiKoiMultiplayerUIManager.OnStop += Stop;
    }

    void OnDisable()
    {
        KoiKoiMultiplayerOyaService.OnOya -= OyaIsKnown;
        Card.OnPlayed -= PlayCardFromHand;
        Player.OnCardSelected -= OnHandCardSelected;
        Card.OnPlayedFromDeck -= PlayCardFromDeck;
        KoiKoiYakuAnimationService.OnHiki -= OnHiki;
        Card.OnMatched -= GainCards;
        KoiKoiMultiplayerUIManager.OnKoiKoi -= KoiKoi;
        KoiKoiMultiplayerUIManager.OnStop -= Stop;
    }
    #endregion


    #region Game Manager
    /// <summary>
    /// Start a new round
    /// </summary>
    void StartRound()
    {
        if (Debug.isDebugBuild)
            Debug.Log("StartRound");
        if (OnRoundStart != null)
            OnRoundStart(round, player.Coins, opponent.Coins);
        // Per-round state is reset here so a koi-koi or bonus from the previous round does not
        // carry into the new round's scoring.
        playingFromDeck = false;
        bonusMultiplier = 1;
        koikoi = 0;
        container.SetupService().Prepare();

        // Only the host creates the deck and decides oya. The other side defers Oya until the
        // host's deck order arrives, so both deal from the same order.
        if (player.IsHost)
        {
            container.SetupService().CreateDeck();
            container.OyaService().Oya();
        }
        else
            DealFromHostDeck(container.OyaService().Oya);
    }

    /// <summary>
    /// Deal from the host's deck: the host at once; the non host when the deck is in, which can come before this device has ended its round or reached its redeal
    /// </summary>
    public void DealFromHostDeck(System.Action then)
    {
        if (player.IsHost)
            then();
        else
        {
            // If the deck arrived before this call, nextDeck already holds it and the deal runs
            // immediately through DeckUpdateReceived.
            onDeck = then;
            if (nextDeck != null)
                DeckUpdateReceived(nextDeck);
        }
    }

    public void DeckUpdateReceived(List<int> cardsId)
    {
        // The ids are stored first so a deck that arrives early is kept. The continuation is taken
        // and cleared before dealing, so a repeated deck message cannot run it twice.
        nextDeck = cardsId;
        if (onDeck == null)
            return;
        System.Action then = onDeck;
        onDeck = null;
        nextDeck = null;

        container.SetupService().Prepare();

        // The local deck is rebuilt and sorted into the host's id order, so cards taken from it
        // match the host's.
        deck.Clear();
        deck.Create();
        deck.SortDeckByCardsId(cardsId);

        then();
    }

    /// <summary>
    /// Event when Oya is known
    /// </summary>
    void OyaIsKnown()
    {
        // Raised through KoiKoiMultiplayerOyaService.OnOya; dealing hands and laying out ba waits
        // until oya is decided.
        container.SetupService().GivePlayersCardsAndCreateBa();
    }
    #endregion


    #region Players Methods
    /// <summary>
	/// Launch turn fo a player
	/// </summary>
    public void CurrentPlayerMustPlay()
	{
        // if current player has cards
		if(CurrentPlayer.Hand.Cards.Count > 0)
		{
            if(OnNewTurn != null)
                OnNewTurn();

            // MustPlay lets PlayCardReceived accept the opponent's card; PlayCard clears it as
            // soon as a card is played.
            CurrentPlayer.MustPlay = true;

            if (CurrentPlayer == player)
            {
                if (OnPlayerTurn != null)
                    OnPlayerTurn();

                if (Debug.isDebugBuild)
                    Debug.Log("Votre tour !");
            }
            else
            {
                if (Debug.isDebugBuild)
                    Debug.Log("Tour de l'adversaire");
            }
                
		}
		else
		{
			// With an empty hand the round is scored by whatever IsRoundWinner flags are currently
			// set.
			EndRound();
		}
	}
    #endregion

    #region Players Events
    void OnHandCardSelected(Player pl, Card card)
    {
        KoiKoiMultiplayerPlayer p = pl as KoiKoiMultiplayerPlayer;
        // The highlight appears only for the local player, on their turn, for a card actually in
        // their hand; selections on the opponent's hand are ignored.
        if (p.CanPlay(currentParticipantId) && p == player && player.Hand.HasCard(card.Id))
        {
            ba.IndicateCardsOfMonth(card.Month);
        }
    }
    #endregion

    #region Play Card
    void PlayCardFromHand(Player pl, Card card)
    {
        KoiKoiMultiplayerPlayer p = pl as KoiKoiMultiplayerPlayer;
        // if the current player can play
        if (p.CanPlay(currentParticipantId) && p == player && player.Hand.HasCard(card.Id))
        {
            // The card is applied locally first, then its id is sent so the opponent replays it
            // through PlayCardReceived.
            PlayCard(card);

            //Send this card to opponent
            byte[] message = KoiKoiMultiplayerMessageFormatter.PlayCardMessage(card.Id);
            KoiKoiMultiplayerManager.Instance.SendMessageToParticipant(opponent.ParticipantId, message);
        }
    }

    public void PlayCardReceived(int cardId)
    {
        // If the opponent can play
        if (opponent.MustPlay)
        {
            Card card = opponent.Hand.CardById(cardId);
            card.FlipUp();

            PlayCard(card);
        }
    }

    void PlayCard(Card card)
    {
        ba.NoIndication();

        cardPlayed = card;
        CurrentPlayer.MustPlay = false;

        if (Debug.isDebugBuild)
            Debug.Log("Card played id: " + card.Id);

        // The match depends on how many ba cards share the month: one is matched directly; two are
        // matched to list[0] if both are worth 1 point, otherwise the current player chooses and
        // the other side waits for ChooseCardFromBaReceived; three go to hiki; none lays the card
        // in ba.
        List<Card> list = ba.MonthCards(cardPlayed.Month);

        if (list.Count == 1)
            MoveCard(cardPlayed, list[0]);

        else if (list.Count == 2)
        {
            // For example, two ba cards both worth 1 point keep twoPoints true and list[0] is
            // taken without asking; a single card of any other value turns it false.
            bool twoPoints = true;
            foreach (Card c in list)
            {
                if (c.Points != 1)
                    twoPoints = false;
            }

            if (twoPoints == true)
                MoveCard(cardPlayed, list[0]);
            else
            {
                // If it's your turn: you can choose a card in ba, you will inform the opponent in ChooseCardFromBa()
                if (CurrentPlayer == player)
                {
                    cardPlayed.Select();

                    ba.IndicateCardsOfMonth(cardPlayed.Month);

                    if (OnChooseACard != null)
                        OnChooseACard(list[0], list[1]);
                }
                // If it's to the opponent's turn to play : you will wait that the opponent send us the id of the chosen card from Ba.
            }
        }
        else if (list.Count == 3)
            Hiki(cardPlayed, list);

        else
            PlayCardInBa(cardPlayed);
    }

    // If the player choose a card in ba to match his card played
    public void ChooseCardFromBa(Card card)
    {
        if (Debug.isDebugBuild)
            Debug.Log("ChooseCardFromBa");
        // Rejects late or wrong choices: NextStep clears cardPlayed, and the chosen card must
        // still be in ba and share the played card's month.
        if (card != null && cardPlayed != null && ba.HasCard(card.Id) && card.Month == cardPlayed.Month)
        {
            if (Debug.isDebugBuild)
                Debug.Log("ChooseCardFromBa Ok");
            ba.NoIndication();

            foreach (Card c in ba.Cards)
                c.MoveDown();

            MoveCard(cardPlayed, card);

            // if I am the current player, i send the chosen card to my opponent
            if (CurrentPlayer == player)
            {
                byte[] message = KoiKoiMultiplayerMessageFormatter.ChooseCardFromBaMessage(card.Id);
                KoiKoiMultiplayerManager.Instance.SendMessageToParticipant(opponent.ParticipantId, message);
            }
        }
    }
    // If the opponent sent me which card he choosed
    public void ChooseCardFromBaReceived(int cardId)
    {
        if(Debug.isDebugBuild)
            Debug.Log("ChooseCardFromBaReceived, card id:" + cardId);
        // An id that is not in ba is ignored.
        Card card = ba.CardById(cardId);
        if (card != null)
        {
            if (Debug.isDebugBuild)
                Debug.Log("CardNotNull");
            ChooseCardFromBa(card);
        }
    }

    void PlayCardInBa(Card card)
    {
        // With no match, the card joins ba and leaves the hand, and the turn continues at once
        // without a move animation.
        ba.Add(card);
        CurrentPlayer.Hand.Remove(card);
        // No matching possible
        NextStep();
    }
    #endregion

    #region Animation
    void MoveCard(Card cardPlayed, Card baCard)
    {
        Vector3 tmp = baCard.transform.position;
        // Hand cards rise 2 units in y on the way, while deck cards keep their y. Either way z is
        // offset by a random 0.1 to 0.5, and iTween then calls Smash on the card object with
        // baCard as its argument.
        if (!playingFromDeck)
            iTween.MoveTo(cardPlayed.gameObject,
                          iTween.Hash("x", tmp.x,
                                      "y", cardPlayed.transform.position.y + 2,
                                      "z", tmp.z - UnityEngine.Random.Range(0.1f, 0.5f),
                                      "oncomplete", "Smash",
                                      "oncompleteparams", baCard,
                                      "time", 0.5f));
        else
            iTween.MoveTo(cardPlayed.gameObject,
                          iTween.Hash("x", tmp.x,
                                      "z", tmp.z - UnityEngine.Random.Range(0.1f, 0.5f),
                                      "oncomplete", "Smash",
                                      "oncompleteparams", baCard,
                                      "time", 0.5f));
    }

    void GainCards(Card cardPlayed, Card baCard)
    {
        // Handler for Card.OnMatched: both cards go to the current player before the turn
        // advances.
        CurrentPlayer.GainCard(cardPlayed);
        CurrentPlayer.GainCard(baCard);

        NextStep();
    }
    #endregion

    #region Game Steps
    void NextStep()
    {
        // cardPlayed is cleared so that ChooseCardFromBa rejects any choice that arrives after the
        // match.
        cardPlayed = null;

        // After the hand card, the deck card is revealed. After the deck card, the yaku check
        // either passes the turn or plays the yaku animation, whose koi-koi or stop leads to
        // KoiKoi or Stop.
        if (playingFromDeck == true)
        {
            container.YakuService().YakuProcess();

            if (!CurrentPlayer.HasMadeAYaku)
            {
                NextPlayer();
            }
            else
            {
                container.YakuAnimationService().PlayYaku();
            }
        }
        else
        {
            RevealFromDeck();
        }
    }

    void RevealFromDeck()
    {
        if(Debug.isDebugBuild)
            Debug.Log("RevealFromDeck");
        playingFromDeck = true;

        // The deck card is taken on both devices in the same order, which keeps them in step only
        // because both decks were sorted to the host's ids.
        Card card = deck.TakeFirstCard();

        // Card slide behind the player
        // We calculate the y position of the card i.e. 10 so that it's always behind the player
        Vector3 temp = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2, 0, 0));
        temp.y = 10;
        temp.z = card.gameObject.transform.position.z;

        iTween.MoveTo(card.gameObject,
                      iTween.Hash("x", temp.x,
                                  "y", temp.y,
                                  "z", temp.z,
                                  "easeType", "easeOutBack",
                                  "delay", 0.4f,
                                  "time", 0.7f));

        // The flip starts 1.0 s in, while the slide (0.4 s delay plus 0.7 s) is still finishing.
        // When it completes, iTween calls PlayFromDeck on the card object with the current player
        // as its argument.
        iTween.RotateTo(card.gameObject,
                        iTween.Hash("x", -90,
                                    "y", 180,
                                    "z", 0,
                                    "easeType", "easeInOutBack",
                                    "delay", 1.0f,
                                    "oncomplete", "PlayFromDeck",
                                    "oncompleteparams", CurrentPlayer,
                                    "time", 1.0f));
        if(Debug.isDebugBuild)
            Debug.Log("End RevealFromDeck");
	}

    void PlayCardFromDeck(Player player, Card card)
    {
        if(Debug.isDebugBuild)
            Debug.Log("PlayCardFromDeck");
        // The deck card goes through the same matching as a hand card, but with playingFromDeck
        // set, so NextStep will check yaku instead of revealing again.
        PlayCard(card);
    }

    void NextPlayer()
    {
        playingFromDeck = false;

        // Toggles between the two ids; any value other than the local id switches the turn to the
        // local player.
        if (currentParticipantId == player.ParticipantId)
            currentParticipantId = opponent.ParticipantId;
        else
            currentParticipantId = player.ParticipantId;

        CurrentPlayerMustPlay();
    }
    #endregion

    #region Game End
    public void EndRound()
    {
        List<KoiKoiMultiplayerPlayer> listWinners = new List<KoiKoiMultiplayerPlayer>();
        List<KoiKoiMultiplayerPlayer> listPlayers = new List<KoiKoiMultiplayerPlayer>() { player, opponent };

        foreach (KoiKoiMultiplayerPlayer p in listPlayers)
        {
            // Each flagged winner gains RoundPoints * bonusMultiplier * (koikoi + 1), and the
            // other player loses the same amount. For example, 5 points with a multiplier of 2 and
            // one koi-koi gives 5 * 2 * 2 = 20, which also reaches the local player's 20-point
            // achievement.
            if (p.IsRoundWinner)
            {
                int bonusPoints = p.RoundPoints;

                bonusPoints = bonusPoints * bonusMultiplier * (koikoi + 1);

                if (koikoi == 3 && p.ParticipantId == player.ParticipantId)
                    AchievementsHelper.UnlockKoiKoiCombo();

                if (bonusPoints >= 20 && p.ParticipantId == player.ParticipantId)
                    AchievementsHelper.UnlockSuperScore();

                p.Coins += bonusPoints;

                foreach (KoiKoiMultiplayerPlayer other in listPlayers)
                {
                    if (other != p)
                        other.Coins -= bonusPoints;
                }
                listWinners.Add(p);

                if (Debug.isDebugBuild)
                    Debug.Log("Points : " + p.RoundPoints + " Bonus : " +
                              bonusMultiplier + " KoiKoi : " + (koikoi + 1) + " = " +
                              bonusPoints);
            }
        }

        // Exactly one winner becomes lastWinner; with no winner or two winners, the current oya
        // takes that place.
        if (listWinners.Count == 1)
            lastWinner = listWinners[0];
        else
        {
            if (Debug.isDebugBuild)
                Debug.Log("Egalité");
            lastWinner = container.OyaService().CurrentOya;
        }

        if (Debug.isDebugBuild)
            Debug.Log("Player : " + listPlayers[0].Coins + " | Opponent : " + listPlayers[1].Coins);

        if (OnEndRound != null)
            OnEndRound(round, listPlayers[0].Coins, listPlayers[1].Coins);

        // The game ends once round reaches nbRounds, or earlier when either side's coins fall to
        // zero or below; listPlayers[0] is always the local player.
        if (round >= nbRounds || listPlayers[0].Coins <= 0 || listPlayers[1].Coins <= 0)
        {
            if (Debug.isDebugBuild)
                Debug.Log("End Game.");

            isFinished = true;

            if (OnEndGame != null)
                OnEndGame(round, listPlayers[0].Coins, listPlayers[1].Coins);
        }
        else
        {
            round++;
            StartRound();
        }
    }
    #endregion

    #region Game Multiplayer Events
    void Hiki(Card cardPlayed, List<Card> baCards)
    {
        if(Debug.isDebugBuild)
            Debug.Log("Hiki");
        // The animation service plays the three-card capture and raises OnHiki, which hands the
        // cards over below.
        container.YakuAnimationService().Hiki(cardPlayed, baCards);
    }

    #region Yaku Animation Events
    void OnHiki(Card cardPlayed, List<Card> cards)
    {
        // The current player takes the played card and all the ba cards of that month, then the
        // turn continues as after any match.
        CurrentPlayer.GainCard(cardPlayed);

        foreach (Card card in cards)
            CurrentPlayer.GainCard(card);

        CurrentPlayer.playerZone.RefreshView();
        NextStep();
    }
    #endregion

    void KoiKoi()
    {
        if(Debug.isDebugBuild)
            Debug.Log("KoiKoi !");

        // A koi-koi raises the multiplier for the rest of the round and passes the turn; for
        // example, a base of 1 with a first call reports 2 through OnBonus.
        koikoi++;

        if (OnBonus != null)
            OnBonus(bonusMultiplier * (koikoi + 1));

        NextPlayer();
    }

    void Stop()
    {
        if(Debug.isDebugBuild)
            Debug.Log("Stop.");
        // Stopping marks the current player as winner before scoring; the other player's flag is
        // left as it was.
        CurrentPlayer.IsRoundWinner = true;
        EndRound();
    }

    public void KoiKoiReceived()
    {
        // Only raises the event; koikoi and the turn are unchanged here.
        if (OnKoiKoiReceived != null)
            OnKoiKoiReceived();
    }

    public void StopReceived()
    {
        if (OnStopReceived != null)
            OnStopReceived();
    }

    public void LeftRoomConfirmed()
    {
        StopCoroutine(LeftRoomCoroutine());
        if (Debug.isDebugBuild)
            Debug.Log("LeftRoomConfirmed");

        // The listener is detached before loading Home, so later messages are not delivered to
        // this controller.
        KoiKoiMultiplayerManager.Instance.updateListener = null;
        SceneManager.LoadScene("Home");
    }

    public void StartLeftRoomCoroutine()
    {
        StartCoroutine(LeftRoomCoroutine());
    }

    IEnumerator LeftRoomCoroutine()
    {
        // Waits 6 seconds, then tells the manager that the room has been left.
        yield return new WaitForSeconds(6);
        KoiKoiMultiplayerManager.Instance.OnLeftRoom();
    }

    public void PlayerLeftRoom(string participantId)
    {
        // Ignored once the game has finished, and only a departure by the opponent raises
        // OnPlayerIsAlone.
        if (!isFinished)
        {
            if (participantId == opponent.ParticipantId)
            {
                if (OnPlayerIsAlone != null)
                    OnPlayerIsAlone();
            }
        }
    }
    #endregion
}
