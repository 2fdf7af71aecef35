/*
 * Holds one participant's round state: hand, capture zone, coins, round score, oya card and the
 * gate that controls playing. Human input goes through SelectCardFromHand. It works only while
 * MustPlay is set and the main camera's BlurOptimized effect is off. The first click on a card
 * selects it and raises OnCardSelected, and a second click on the same card plays it. Captured
 * cards pass through GainCard into playerZone.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityStandardAssets.ImageEffects;

[RequireComponent(typeof(Hand))]
[RequireComponent(typeof(HandView))]
public class Player : MonoBehaviour {
	public CardStack playerZone;
	public bool isComputer = true;
        
    public delegate void PlayAction(Player player, Card card);
    public static event PlayAction OnCardSelected;

    private Hand hand;
    private int id;
    private Card oyaCard; // Carte au Oya
	private int coins;
    private int roundPoints;
    private bool hasMadeAYaku;
    private bool isRoundWinner;
    protected Card cardSelected;
    private bool mustPlay;
    private int roundNarutomakis;
    
    public Hand Hand { get { return hand; } }
    public int Id { get { return this.id; } set{ this.id = value; } }
    public Card OyaCard { get { return this.oyaCard; } set{ this.oyaCard = value; } }
	public int Coins { get { return this.coins; } set{ this.coins = value; } }
    public int RoundPoints { get { return this.roundPoints; } 
     set{ 
        // The flag is true only when the new score is higher than the stored one: going from 5 to
        // 7 sets it, while setting 7 again or a lower value clears it.
        if (value > roundPoints) hasMadeAYaku = true;
        else hasMadeAYaku = false;
        this.roundPoints = value;  
        } 
    }
    public bool HasMadeAYaku { get { return this.hasMadeAYaku; } }
    public bool IsRoundWinner { get { return this.isRoundWinner; } set{ this.isRoundWinner = value; } }
    public Card CardSelected { get { return this.cardSelected; } set{ this.cardSelected = value; } }
    public bool MustPlay { get { return this.mustPlay; } set{ this.mustPlay = value; } }
    public int RoundNarutomakis { get { return this.roundNarutomakis; } set{ this.roundNarutomakis = value; } }

	private void Awake() {
        hand = GetComponent<Hand>();
    }
    
    // Can be overridden by IA
    public virtual void SelectCardFromHand(Card card) {
        // When the blur effect is enabled, clicks are ignored, as they are whenever MustPlay is
        // false. Clicking a different card unselects the previous one before selecting the new
        // one.
        if (mustPlay && !Camera.main.GetComponent<BlurOptimized>().enabled) {
            if (card == cardSelected) {
                cardSelected = null;
                card.Play(this);
            }
            else {
                if (cardSelected != null)
                    cardSelected.Unselect();
                card.Select();
                cardSelected = card;
                
                if (OnCardSelected != null)
		            OnCardSelected(this, card);
            }
        }
    }

    public void GainCard(Card card) {
        // Card from the hand
        card.TrailRenderer.enabled = true;
        // HandCardEventManager is removed so that the captured card no longer carries the hand's
        // event component.
        card.Remove();
        
        if (card.gameObject.GetComponent<HandCardEventManager>() != null)
            Destroy(card.gameObject.GetComponent<HandCardEventManager>());
        
        playerZone.Add(card);
    }
    
    public bool CanPlay(int playerId) {
        // Requires all three conditions: MustPlay set, the given id equal to this player's Id, and
        // the blur effect off.
        return mustPlay && id == playerId && !Camera.main.GetComponent<BlurOptimized>().enabled;
    }
    
    /// <summary>
    /// A C# event can only be raised inside its declaring class, so subclasses raise OnCardSelected
    /// through this method.
    /// </summary>
    protected void CallOnCardSelected(Player player, Card card) {
        if (OnCardSelected != null)
		    OnCardSelected(player, card);
    }
    
    public void ShowPlayableCards() {
        // Nothing is highlighted while the saved tutorial flag is set. Otherwise, cards whose
        // month is present in the ba animate, and the rest stop.
        if (!Save.IsTutorial()) {
            foreach (Card card in hand.Cards) {
                if (KoiKoiController.instance.ba.HasMonthCard(card.Month))
                    card.StartPlayableAnimation();
                else
                    card.StopPlayableAnimation();
            }
        }
    }
    
    public void HidePlayableCards() {
        foreach (Card card in hand.Cards)
            card.StopPlayableAnimation();
    }
}
