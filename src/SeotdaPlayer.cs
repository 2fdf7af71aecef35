/*
 * Represents one seat at a seotda table: it holds that seat's cards, coins, current bid and folded
 * state, and mirrors each of them onto a UI object by looking up child objects by name. Each
 * action the seat takes (betting, folding, following, raising, paying a winner) is announced
 * through static events, so any subscriber hears every player and tells them apart by the player
 * argument. A computer seat gets an AI in Awake, which picks its action after a one-second delay;
 * the human seat instead raises OnChooseAnAction so an interface can ask. StartRound clears the
 * previous hand before new cards arrive through AddCard, and the reveal methods expect at least
 * two cards to be present.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Joueur seotda.
/// </summary>
public class SeotdaPlayer : MonoBehaviour
{
    public delegate void SeotdaPlayerUIAction();
    /// <summary>
    /// Raised halfway through the flip animation, at the moment the face sprite replaces the back.
    /// </summary>
    public static event SeotdaPlayerUIAction OnRevealCard;

    public delegate void SeotdaPlayerActionUIAction(SeotdaPlayer player, int bestBid);
    /// <summary>
    /// Raised only for the human seat, with the bid of the current best bidder.
    /// </summary>
    public static event SeotdaPlayerActionUIAction OnChooseAnAction;

    public delegate void SeotdaPlayerBetAction(SeotdaPlayer player, int value);
    public static event SeotdaPlayerBetAction OnPlayerBet;
    /// <summary>
    /// Raised by the dealer coroutine with the proposed amount; this class changes neither coins
    /// nor bid when raising it.
    /// </summary>
    public static event SeotdaPlayerBetAction OnDealerBet;

    public delegate void SeotdaPlayerPotAction(SeotdaPlayer player, int value);
    /// <summary>
    /// Raised by Bet with the amount after clamping to the coins held, once that amount has already
    /// left Coins.
    /// </summary>
    public static event SeotdaPlayerPotAction OnPlayerPutCoinsInPot;

    public delegate void SeotdaPlayerAction(SeotdaPlayer player);
    public static event SeotdaPlayerAction OnPlayerGiveUp;
    public static event SeotdaPlayerAction OnPlayerFollow;
    public static event SeotdaPlayerAction OnPlayerOutbid;
    /// <summary>
    /// Raised only for the human seat.
    /// </summary>
    public static event SeotdaPlayerAction OnSecondCardRevealed;

    public delegate void SeotdaPlayerGiveCoinsAction(SeotdaPlayer player, SeotdaPlayer winner, int value);
    /// <summary>
    /// Carries the requested amount, which can exceed what GiveCoins actually moved after clamping.
    /// </summary>
    public static event SeotdaPlayerGiveCoinsAction OnPlayerGiveCoins;

    public GameObject playerUI;

    /// <summary>
    /// Read in Awake to choose between creating an AI and labelling the seat as the human, so it
    /// has to be set before Awake runs.
    /// </summary>
    public bool isRealPlayer;
    string pseudo;
    List<Card> cards;
    int coins;
    int bid;

    bool hasLeft;

    /// <summary>
    /// Stays null for the human seat; ChooseAnAction only reaches it for computer seats.
    /// </summary>
    SeotdaPlayerIA ia;
    /// <summary>
    /// Taken in Start from the component the sound manager adds; the action methods dereference it
    /// without a null check.
    /// </summary>
    SeotdaPlayerSounds sound;



    public string Pseudo { get { return pseudo; } set { pseudo = value; } }
    public List<Card> Cards { get { return cards; } set { cards = value; } }
    public int Coins
    {
        get { return coins; }
        set
        {
            // The win sound plays only on an increase, and only once Start has found the sounds
            // component.
            if (value > coins && sound != null)
            {
                sound.audioWinCoins.PlayDelayed(0.3f);
            }

            coins = value;
            if (playerUI != null)
            {
                // The UI path is looked up again on every set, so renaming "Panel" or "CoinsTxt"
                // stops the display from updating.
                playerUI.transform.Find("Panel").Find("CoinsTxt").GetComponent<Text>().text = coins.ToString();
            }
        }
    }
    /// <summary>
    /// Mise
    /// </summary>
    public int Bid
    {
        get { return bid; }
        set
        {
            bid = value;
            if (playerUI != null)
            {
                playerUI.transform.Find("Panel").Find("BidTxt").GetComponent<Text>().text = bid.ToString();
            }
        }
    }
    /// <summary>
    /// A définit à vrai lorsque le joueur se couche.
    /// </summary>
    public bool HasLeft
    {
        get { return hasLeft; }
        set
        {
            hasLeft = value;
            if (playerUI != null)
            {
                // Folding hides both card images and dims the panel to alpha 0.56; clearing the
                // flag restores full opacity.
                playerUI.transform.Find("Card1").gameObject.SetActive(!hasLeft);
                playerUI.transform.Find("Card2").gameObject.SetActive(!hasLeft);
                Color c = playerUI.transform.Find("Panel").GetComponent<Image>().color;
                if (hasLeft){ c.a = 0.56f; }else{ c.a = 1f; }
                playerUI.transform.Find("Panel").GetComponent<Image>().color = c;
            }
        }
    }

    private void Awake()
    {
        cards = new List<Card>();
        // GetIA takes a name out of a shared pool, so every computer seat gets a different
        // personality.
        if (isRealPlayer == false)
        {
            ia = SeotdaPlayerIA.GetIA(this);
        }
        else
        {
            Pseudo = Lang.Str("you");
            // The human seat has no null check on playerUI here, unlike the setters.
            playerUI.transform.Find("Panel").Find("NameTxt").GetComponent<Text>().text = Lang.Str("you");
        }
    }

    private void Start()
    {
        sound = GetComponent<SeotdaPlayerSounds>();
        if (sound == null) { if (Debug.isDebugBuild) { Debug.LogError("Manque un SeotdaPlayerSounds."); } }
    }

    /// <summary>
    /// Appelée lorsque la partie recommence.
    /// </summary>
    public void StartRound()
    {
        // Cards are hidden before the list is cleared because HideCard reads each card's back
        // sprite; in the first round the list is empty and HideCard skips.
        HideCard(1); HideCard(2);
        // Cancels reveal animations, pending AI decisions and a pending dealer bet left over from
        // the previous round.
        StopAllCoroutines();

        foreach (Card c in cards)
        {
            if (SeotdaController.TEST == false)
            {
                // Destroy waits until the end of the frame, while the test path removes the card
                // objects at once.
                Destroy(c.gameObject);
            }
            else
            {
                DestroyImmediate(c.gameObject);
            }
        }
        cards.Clear();
        Bid = 0;
        HasLeft = false;
    }

    public void AddCard(Card card)
    {
        cards.Add(card);
        // The card object moves under this seat so that it follows the seat in the hierarchy.
        card.transform.SetParent(transform);
    }

    /// <summary>
    /// Appelée par le contrôleur de la partie, révèle la première carte du joueur.
    /// </summary>
    public void RevealFirstCard()
    {
        RevealCard(1);
    }
    /// <summary>
    /// Révèle la seconde carte du joueur.
    /// </summary>
    public void RevealSecondCard()
    {
        RevealCard(2);
        if (isRealPlayer)
        {
            if (OnSecondCardRevealed != null)
            {
                OnSecondCardRevealed(this);
            }
        }
    }
    void RevealCard(int cardIndex)
    {
        // The index is 1-based: "Card1" is the UI slot and cards[0] is the matching card. There is
        // no count check here, unlike HideCard.
        Transform card = playerUI.transform.Find("Card" + cardIndex);
        if (card != null)
        {
            Card c = cards[cardIndex - 1];
            StartCoroutine(RevealCardCoroutine(card.gameObject, c.gameObject.transform.Find("Front").GetComponent<SpriteRenderer>().sprite, c.Month));
        }
    }

    /// <summary>
    /// Animation de la carte.
    /// </summary>
    IEnumerator RevealCardCoroutine(GameObject g, Sprite sprite, Month month)
    {
        // The width shrinks from 1 to 0 in steps of 0.1, waiting 0.01 s (at least one frame) per
        // step. The sprite is swapped while the card is edge-on, then the width grows back.
        Vector3 scale = g.transform.localScale;
        for (float i = 1f; i > 0; i -= 0.1f)
        {
            scale.x = i;
            g.transform.localScale = scale;
            yield return new WaitForSeconds(0.01f);
        }
        // The float steps never land exactly on 0 or 1, so the end values are set explicitly.
        scale.x = 0f;
        g.transform.localScale = scale;
        g.GetComponent<Image>().sprite = sprite;
        // The month's enum value plus one is shown, so the first month displays as 1.
        g.transform.Find("Value").GetComponent<Text>().text = ((int)month + 1).ToString();
        g.transform.Find("Value").gameObject.SetActive(true);
        if (OnRevealCard != null) { OnRevealCard(); }
        for (float i = 0; i < 1; i += 0.1f)
        {
            scale.x = i;
            g.transform.localScale = scale;
            yield return new WaitForSeconds(0.01f);
        }
        scale.x = 1f;
        g.transform.localScale = scale;
    }

    void HideCard(int cardIndex)
    {
        if (playerUI == null) { return; }

        Transform card = playerUI.transform.Find("Card" + cardIndex);
        // The count check lets this run safely before any cards have been dealt.
        if (card != null && cards.Count >= cardIndex)
        {
            card.GetComponent<Image>().sprite = cards[cardIndex - 1].gameObject.transform.Find("Back").GetComponent<SpriteRenderer>().sprite;
            card.Find("Value").GetComponent<Text>().text = string.Empty;
            card.Find("Value").gameObject.SetActive(false);
        }
    }

    public void DealerMustBet()
    {
        StartCoroutine(PlayerMustBetCoroutine());
    }

    IEnumerator PlayerMustBetCoroutine()
    {
        yield return new WaitForSeconds(0.5f);
        
            // The dealer's forced bet is 10, clamped to the coins held: with 7 coins the event
            // carries 7.
            int value = 10;
            if (coins - 10 < 0){
                value = coins;
            }
            if (OnDealerBet != null){
                OnDealerBet(this, value);
            }
    }

    /// <summary>
    /// Mise.
    /// </summary>
    /// <param name="value">Coins misés</param>
    public void Bet(int value)
    {
        // The bet is clamped to the coins held: with 30 coins, Bet(50) moves 30, leaves Coins at 0
        // and raises Bid by 30.
        if (coins - value < 0) {
            value = coins;
        }
        Coins -= value;
        Bid += value;
        // Coins are already deducted above, so the pot event only reports the amount.
        PutCoinsInPot(value);
        playerUI.transform.Find("FloatingMessage").GetComponent<FloatingMessage>().ShowMessage(value.ToString());

        if (OnPlayerBet != null) { OnPlayerBet(this, value); }
        
    }

    /// <summary>
    /// Les coins sont directement ajoutés dans la cagnotte, ne pas utiliser cette méthode directement ! 
    /// </summary>
    public void PutCoinsInPot(int value)
    {
        // Only raises the event; Coins is untouched, which is why Bet deducts first.
        if (OnPlayerPutCoinsInPot != null) { OnPlayerPutCoinsInPot(this, value); }
    }

    /// <summary>
    /// Si l'ia, demande l'action à effectuer à l'IA, sinon, demande au joueur de choisir une action.
    /// </summary>
    /// <param name="bestBidPlayer"></param>
    public void ChooseAnAction(SeotdaPlayer bestBidPlayer)
    {
        if (isRealPlayer)
        {
			if (OnChooseAnAction != null) { OnChooseAnAction(this, bestBidPlayer.Bid); }
        }
        else
        {
            StartCoroutine(IAChooseAnActionCoroutine(bestBidPlayer));
        }
    }

    IEnumerator IAChooseAnActionCoroutine(SeotdaPlayer bestBidPlayer)
    {
        // A one-second pause before the AI acts; StartRound and Eliminate cancel it through
        // StopAllCoroutines.
        yield return new WaitForSeconds(1.0f);
        ia.ChooseAnAction(bestBidPlayer);
    }

    /// <summary>
    /// Indique que le joueur se couche.
    /// </summary>
    public void GiveUp()
    {
        if (Debug.isDebugBuild) { Debug.Log("Give up"); }

        ShowAction(Lang.Str("giveup"));
        // Setting the flag also hides this seat's cards and dims its panel through the HasLeft
        // setter.
        HasLeft = true;

        sound.audioGiveUp.Play();

		if (OnPlayerGiveUp != null) { OnPlayerGiveUp(this); }
    }

    /// <summary>
    /// Indique que le joueur affiche ses cartes.
    /// </summary>
    public void Follow()
    {
        if (Debug.isDebugBuild) { Debug.Log("Follow"); }

        ShowAction(Lang.Str("follow"));

        sound.audioFollow.Play();

		if (OnPlayerFollow != null) { OnPlayerFollow(this); }
    }

    public bool CanOutbid(int bestBid)
    {
        // Raising needs strictly more coins than the best bid: 20 coins against a bid of 20
        // returns false.
        if (Coins <= bestBid) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Indique que le joueur relance.
    /// </summary>
    public void Outbid()
    {
        if (Debug.isDebugBuild) { Debug.Log("Outbid"); }

        ShowAction(Lang.Str("outbid"));

        sound.audioOutbid.Play();

		if(OnPlayerOutbid != null) { OnPlayerOutbid(this); }
    }

    /// <summary>
    /// Afficher à l'écran l'action du joueur.
    /// </summary>
    public void ShowAction(string msg)
    {
        // The bet sound plays only for the literal text "Bet"; the localized labels passed by
        // GiveUp, Follow and Outbid play their own sounds instead.
        if (msg == "Bet")
        {
            sound.audioBet.Play();
        }

        playerUI.transform.Find("Action").Find("ActionTxt").GetComponent<Text>().text = msg;
        // The message stays visible until HideAction is called.
        playerUI.transform.Find("Action").gameObject.SetActive(true);
    }

    /// <summary>
    /// Cache à l'écran l'action du joueur.
    /// </summary>
    public void HideAction()
    {
        playerUI.transform.Find("Action").gameObject.SetActive(false);
    }

    /// <summary>
    /// Retourne la valeur du meilleur jeu du joueur.
    /// </summary>
    /// <returns>Valeur du meilleur jeu du joueur.</returns>
    public int Combination()
    {
        return SeotdaCombinationHelper.CombinationValue(cards);
    }

    /// <summary>
    /// Méthode pour donner des piquetx à un joueur.
    /// </summary>
    /// <param name="value">Montant en piquetx.</param>
    /// <param name="winner">Joueur qui gagne les piquetx.</param>
    public void GiveCoins(int value, SeotdaPlayer winner)
    {
        // A shortfall is clamped: with 15 coins, GiveCoins(40, w) drives Coins to -25, so overflow
        // is 25, Coins is reset to 0 and the winner gains 15.
        Coins -= value;
		int overflow = 0;
		if(Coins < 0) { overflow = Coins * -1; Coins = 0; }
        winner.Coins += value - overflow;
        // The floating message shows the amount actually paid, while the event below carries the
        // full requested value.
        if (playerUI != null) { playerUI.transform.Find("FloatingMessage").GetComponent<FloatingMessage>().ShowMessage((value - overflow).ToString()); }

        if (OnPlayerGiveCoins != null) { OnPlayerGiveCoins(this, winner, value); }
    }

    /// <summary>
    /// "Elimine" visuellement le joueur de la partie. Méthode appelée lorsque le joueur n'a plus de piquetx.
    /// </summary>
    public void Eliminate()
    {
        sound.audioEliminate.Play();

        // Only the UI object is destroyed; the seat's own GameObject and its cards remain.
        StopAllCoroutines();
        Destroy(playerUI.gameObject);
    } 
}
