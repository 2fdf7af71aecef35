/*
 * Runs a two-player card match round by round, with coins settled after each round and either a
 * fixed round count or a challenge budget ending the game. Start loads level settings and coins,
 * then begins a round unless a tutorial or challenge starts it later through their events. A turn
 * is a chain of static event handlers and tween callbacks: a hand card goes through PlayCard, is
 * matched or placed, then a deck card is revealed and goes through PlayCard again with
 * playingFromDeck set, after which NextStep checks yakus and passes the turn. cardPlayed,
 * playingFromDeck, koikoi, bonusMultiplier and currentPlayerId carry state between these
 * callbacks.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.Analytics;

public class KoiKoiController : MonoBehaviour {

	//SINGLETON

	public static KoiKoiController instance = null; 

	//GAME OBJECTS

	public Deck deck;
	public Ba ba;
	public Player[] players;
	public GameObject tutorialPanel;
	public KoiKoiChallengeManager koiKoiChallenge;

	//VARIABLES & ATTRIBUTES

	private int currentPlayerId;
	public int nbRounds = 6;
	public int playerCoins = 50;
	public int opponentCoins = 50;
	private int bonusMultiplier = 1;
	private int round = 1;
	/// <summary>
	/// Compared against player Ids to decide which non-computer player may act and earns
	/// achievements.
	/// </summary>
	private int playerId;
	private Card cardPlayed;
	/// <summary>
	/// False during the hand-card half of a turn and true once a deck card has been revealed; it
	/// picks MoveCard's tween path and NextStep's branch.
	/// </summary>
	private bool playingFromDeck = false;
	/// <summary>
	/// Number of KoiKoi calls this round; payouts scale by koikoi + 1.
	/// </summary>
	private int koikoi = 0;
	private Player lastWinner;
	private KoiKoiServiceContainer container;
	private KoiKoiTutorial tutorial;
	public int CurrentPlayerId {
		set {
			currentPlayerId = value;
		}
	}
	public Player CurrentPlayer {
		get {
			return players[currentPlayerId];
		}
	}
	public Player LastWinner {
		get {
			return lastWinner;
		}
	}
	/// <summary>
	/// The getter returns the effective multiplier, so a raw bonus of 2 after one KoiKoi gives 2 *
	/// (1 + 1) = 4; the setter stores the raw value but announces the effective one.
	/// </summary>
	public int BonusMultiplier {
		get {
			return bonusMultiplier * (koikoi + 1);
		}
		set {
			bonusMultiplier = value;
			if(OnBonus != null) {
				OnBonus(bonusMultiplier * (koikoi + 1));
			}
		}
	}
	public KoiKoiTutorial Tutorial {
		get {
			return tutorial;
		}
		set {
			tutorial = value;
		}
	}
	public int Round {
		get {
			return round;
		}
	}

	//EVENT TYPES

	public delegate void GameAction();
	public delegate void BonusAction (int bonus);
	public delegate void RoundAction (int round, int playerCoins, int opponentCoins);
	public delegate void ChooseCardAction(Card card1, Card card2);

	//EVENTS

	public static event GameAction OnNewTurn;
	public static event GameAction OnPlayerTurn;
	public static event BonusAction OnBonus;
	public static event RoundAction OnRoundStart;
	public static event RoundAction OnEndRound;
	public static event RoundAction OnGameStart;
	public static event RoundAction OnEndGame;
	public static event ChooseCardAction OnChooseACard;

	//LIFECYCLE

	void Awake() {
		instance = this;
		container = GetComponent<KoiKoiServiceContainer> ();
		// Entering a challenge clears the tutorial flag before it is read below, so the two modes
		// never run together.
		if (koiKoiChallenge != null) 
		{
			Save.SaveIsTutorial (false);
		}
		if (Save.IsTutorial ()) {
			// The tutorial component exists only while the saved tutorial flag is set; a null
			// tutorial means normal play everywhere below.
			gameObject.AddComponent<KoiKoiTutorial> ();
			tutorial = gameObject.GetComponent<KoiKoiTutorial> ();
			tutorial.Init (this, tutorialPanel);
		}
	}

	void Start() {
		int i = 0;
		playerCoins = LevelSpecificities.NbCoinsPlayer (Save.LevelPlayed ());
		opponentCoins = LevelSpecificities.NbCoinsOpponent (Save.LevelPlayed ());
		nbRounds = LevelSpecificities.NbRounds (Save.LevelPlayed ());
		if (koiKoiChallenge != null) 
		{
			Analytics.CustomEvent ("KoiKoiChallengeStart", new Dictionary<string, object>());
		} 
		else 
		{
			Analytics.CustomEvent ("KoiKoiStart", new Dictionary<string, object>() {
				{ "level", Save.LevelPlayed() }
			});
		}
		Analytics.CustomEvent ("ScreenOrientation", new Dictionary<string, object>() {
			{ "orientation", Screen.orientation }
		});
		// Ids follow array order; Id 0 gets playerCoins and every other player opponentCoins, and
		// later code reads players[0] and players[1] as the two sides.
		foreach (Player player in players) {
			player.Id = i;
			if (player.Id == 0) {
				player.Coins = playerCoins;
			} else {
				player.Coins = opponentCoins;
			}
			i++;
		}
		if (OnGameStart != null) {
			OnGameStart (1, playerCoins, opponentCoins);
		}
		// In tutorial mode the round starts when KoiKoiTutorial.OnOya fires, and in challenge mode
		// when KoiKoiChallengeManager.OnStart fires; both are wired to StartRound in OnEnable.
		if (tutorial != null) {
			tutorial.Popup1 ();
		} else if (koiKoiChallenge == null) {
			StartRound ();
		}
	}

	/// <summary>
	/// Handlers are attached to static events here and removed in OnDisable; the two lists must
	/// stay paired or handlers would outlive this object.
	/// </summary>
	void OnEnable() {
		BaCard.OnCardChosen += ChooseCardFromBa;
		Card.OnPlayed += PlayCardFromHand;
		Card.OnPlayedFromDeck += PlayCardFromDeck;
		Card.OnMatched += GainCards;
		KoiKoiOyaService.OnOya += OyaIsKnown;
		Player.OnCardSelected += OnHandCardSelected;
		KoiKoiUIManager.OnKoiKoi += KoiKoi;
		KoiKoiUIManager.OnStop += Stop;
		KoiKoiYakuAnimationService.OnHiki += OnHiki;
		KoiKoiTutorial.OnOya += StartRound;
		KoiKoiTutorial.OnRevealCardFromDeck += RevealFromDeck;
		KoiKoiChallengeManager.OnStart += StartRound;
	}

	void OnDisable() {
		BaCard.OnCardChosen -= ChooseCardFromBa;
		Card.OnPlayed -= PlayCardFromHand;
		Card.OnPlayedFromDeck -= PlayCardFromDeck;
		Card.OnMatched -= GainCards;
		KoiKoiOyaService.OnOya -= OyaIsKnown;
		Player.OnCardSelected -= OnHandCardSelected;
		KoiKoiUIManager.OnKoiKoi -= KoiKoi;
		KoiKoiUIManager.OnStop -= Stop;
		KoiKoiYakuAnimationService.OnHiki -= OnHiki;
		KoiKoiTutorial.OnOya -= StartRound;
		KoiKoiTutorial.OnRevealCardFromDeck -= RevealFromDeck;
		KoiKoiChallengeManager.OnStart -= StartRound;
	}

	//GAME HANDLING

	void StartRound() {
		if (Debug.isDebugBuild) {
			Debug.Log ("StartRound");
		}
		if(OnRoundStart != null) {
			OnRoundStart (round, players[0].Coins, players[1].Coins);
		}
		playingFromDeck = false;		
		bonusMultiplier = 1;
		koikoi = 0;
		container.SetupService().Prepare();
		container.OyaService().Oya();
	}

	void OyaIsKnown() {
		container.SetupService().CreateBa();
	}

	//CARD HANDLING

	public void CurrentPlayerMustPlay() {
		if(CurrentPlayer.Hand.Cards.Count > 0) {
			if(OnNewTurn != null) {
				OnNewTurn();
			}
			CurrentPlayer.MustPlay = true;
			if(CurrentPlayer.isComputer) {
				if(Debug.isDebugBuild) {
					Debug.Log("Tour de l'adversaire");
				}
				CurrentPlayer.GetComponent<KoiKoiIA>().Play();
			} else {					
				if(CurrentPlayer.Id == playerId) {
					CurrentPlayer.ShowPlayableCards();
					if(OnPlayerTurn != null) {
						OnPlayerTurn();
					}
					if(Debug.isDebugBuild) {
						Debug.Log("Votre tour !");
					}
				}
			}
		} else {
			EndRound ();
		}
	}

	void OnHandCardSelected(Player player, Card card) {
		// Highlights same-month cards only for a player allowed to act.
		if(player.CanPlay(playerId)) {
			ba.IndicateCardsOfMonth(card.Month);
		}
	}

	void PlayCardFromHand(Player player, Card card) {
		if(player.CanPlay(playerId) || player.isComputer) {
			// Before tutorial step 19 a human may only play card 28 at step 10 or card 24 at step
			// 16; other cards are not played, but playable highlights are still hidden.
			if(tutorial == null || player.isComputer || tutorial.Step >= 19 || (tutorial.Step == 10 && card.Id == 28) || (tutorial.Step == 16 && card.Id == 24)) {
				if(koiKoiChallenge != null && !player.isComputer) {
					// In a challenge each human card play costs one Narutomaki.
					koiKoiChallenge.SubstractNarutomakis(1);
				}
				PlayCard(card);
			}
			player.HidePlayableCards();
		}
	}
	
	//Main method
	void PlayCard(Card card) {		
		ba.NoIndication();
		cardPlayed = card;
		CurrentPlayer.MustPlay = false;
		List<Card> baCards = ba.MonthCards(cardPlayed.Month);
		if(baCards.Count == 1) {
			MoveCard(cardPlayed, baCards[0]);
		} else {			
			if(baCards.Count == 2) {
				bool onlyPlainCards = true;
				foreach(Card c in baCards) {
					if(c.Points != 1) {
						onlyPlainCards = false;
					}
				}
				if(onlyPlainCards) {
					MoveCard(cardPlayed, baCards[0]);
				} else {
					if(CurrentPlayer.isComputer) {
						CurrentPlayer.GetComponent<KoiKoiIA>().ChooseCardFromBa(baCards);
					} else {
						cardPlayed.Select();
						ba.IndicateCardsOfMonth(cardPlayed.Month);
						if(OnChooseACard != null) {
							OnChooseACard(baCards[0], baCards[1]);
						}
					}
				}
			} else {
				if(baCards.Count == 3) {
					Hiki(cardPlayed, baCards);
				} else {	
					PlayCardInBa(cardPlayed);			
				}
			}
		}
	}

	public void ChooseCardFromBa(Card card) {
		// cardPlayed is cleared by NextStep, so a late or repeated choice, or a card of another
		// month, is ignored.
		if(card != null && cardPlayed != null && ba.HasCard(card.Id) && card.Month == cardPlayed.Month) {
			ba.NoIndication();
			foreach(Card c in ba.Cards) {
				c.MoveDown();
			}
			MoveCard(cardPlayed, card);
		}
	}

	void PlayCardInBa(Card card) {		
		ba.Add(card);
		CurrentPlayer.Hand.Remove(card);
		NextStep ();
	}

	/// <summary>
	/// A hand card is lifted 2 units on y while a deck card keeps its height; the random z offset
	/// of 0.1 to 0.5 keeps the two cards from sharing a depth. On completion the tween calls Smash
	/// on the played card with baCard as its argument.
	/// </summary>
	void MoveCard(Card cardPlayed, Card baCard) {
		Vector3 pos = baCard.transform.position;
		if(!playingFromDeck) {
			iTween.MoveTo(cardPlayed.gameObject, iTween.Hash("x", pos.x, "y", cardPlayed.transform.position.y + 2, "z", pos.z - UnityEngine.Random.Range(0.1f, 0.5f), "oncomplete", "Smash", "oncompleteparams", baCard, "time", 0.5f));			
		} else {			
			iTween.MoveTo(cardPlayed.gameObject, iTween.Hash("x", pos.x, "z", pos.z - UnityEngine.Random.Range(0.1f, 0.5f), "oncomplete", "Smash", "oncompleteparams", baCard, "time", 0.5f));				
		}
	}

	/// <summary>
	/// Both cards of a match go to the current player before the turn continues.
	/// </summary>
	void GainCards(Card cardPlayed, Card baCard) {
		CurrentPlayer.GainCard(cardPlayed);	
		CurrentPlayer.GainCard(baCard);
		NextStep ();
	}

	/// <summary>
	/// Clearing cardPlayed first blocks stale choices. After the deck half, yakus are checked and
	/// the turn passes only without a new yaku; after the hand half, the deck card is revealed.
	/// </summary>
	void NextStep() {
		cardPlayed = null;
		if(playingFromDeck) {
			container.YakuService().YakuProcess();
			if(!CurrentPlayer.HasMadeAYaku) {
				NextPlayer();
			} else {	
				container.YakuAnimationService().PlayYaku();							
			}
		} else {
			// && binds tighter than ||, so the reveal is automatic without a tutorial or past step
			// 11 except step 16; otherwise the tutorial triggers it through OnRevealCardFromDeck.
			if (tutorial == null || tutorial.Step > 11 && tutorial.Step != 16)
				RevealFromDeck ();
		}
	}	

	void RevealFromDeck() {
		playingFromDeck = true;
		Card c = deck.TakeFirstCard();
		// The card moves to the horizontal screen centre at height 10, keeping its own depth.
		Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width/2, 0, 0));
		pos.y = 10;
		pos.z = c.gameObject.transform.position.z;
		iTween.MoveTo(c.gameObject, iTween.Hash("x", pos.x, "y", pos.y, "z", pos.z, "easeType", "easeOutBack", "delay", 0.4f, "time", 0.7f));
		// Only this branch sets the PlayFromDeck completion callback with CurrentPlayer; at
		// tutorial steps 11 and 13 the card is flipped and handed to a tutorial popup instead.
		if (tutorial == null || (tutorial.Step != 11 && tutorial.Step != 13)) {
			iTween.RotateTo(c.gameObject, iTween.Hash("x", -90, "y", 180, "z", 0, "easeType", "easeInOutBack", "delay", 1f, "oncomplete", "PlayFromDeck", "oncompleteparams", CurrentPlayer, "time", 1f));
		} else {
			iTween.RotateTo(c.gameObject, iTween.Hash("x", -90, "y", 180, "z", 0, "easeType", "easeInOutBack", "delay", 1f, "time", 1f));
			if (tutorial.Step == 11) {
				tutorial.Popup12 (c);
			} else if (tutorial.Step == 13) {
				tutorial.Popup14 (c);
			}
		}
	}

	void PlayCardFromDeck(Player player, Card card) {
		PlayCard(card);
	}

	void NextPlayer() {
		playingFromDeck = false;
		// With two players, index 1 becomes 2, exceeds Length - 1 and wraps to 0.
		currentPlayerId++;
		if(currentPlayerId > players.Length - 1) {
			currentPlayerId = 0;
		}
		CurrentPlayerMustPlay();
	}

	//ROUND HANDLING

	public void EndRound() {
		if (koiKoiChallenge != null) {
			EndRoundKoiKoiChallenge ();
		} else {
			EndRoundKoiKoi ();
		}
	}

	/// <summary>
	/// Each round winner gets RoundPoints * bonusMultiplier * (koikoi + 1), taken from every other
	/// player; 5 points with bonus 2 after one KoiKoi gives 20 and unlocks the super score
	/// achievement for the human.
	/// </summary>
	private void EndRoundKoiKoi() {
		List<Player> winners = new List<Player>();
		foreach(Player p in players) {
			if(p.IsRoundWinner) {				
				int gain = p.RoundPoints;
				gain = gain * bonusMultiplier * (koikoi + 1);
				if(koikoi == 3 && p.Id == playerId && !p.isComputer) {
					AchievementsHelper.UnlockKoiKoiCombo();
				}
				if(gain >= 20 && p.Id == playerId && !p.isComputer) {
					AchievementsHelper.UnlockSuperScore();
				}
				p.Coins += gain;
				foreach(Player p2 in players) {
					if(p2 != p) {
						p2.Coins -= gain;
					}
				}
				winners.Add(p);
				if(Debug.isDebugBuild) {
					Debug.Log("Points : " + p.RoundPoints + " Bonus : " + bonusMultiplier + " KoiKoi : " + (koikoi + 1) + " = " + gain);
				}
			} 
		}
		if (winners.Count == 1) {
			lastWinner = winners [0];
		} else {
			if (Debug.isDebugBuild) {
				Debug.Log ("Egalité");
			}
			lastWinner = container.OyaService ().CurrentOya;
			if (LevelSpecificities.OyaKen (Save.LevelPlayed ())) {
				if (Debug.isDebugBuild) {
					Debug.Log ("Oyaken");
				}
				container.OyaService ().CurrentOya.Coins += 6;
			}
		}
		if (Debug.isDebugBuild) {
			Debug.Log ("Player : " + players [0].Coins + " | CPU : " + players [1].Coins);
		}
		if (OnEndRound != null) {
			OnEndRound (round, players[0].Coins, players[1].Coins);
		}
		// The game ends after the last round or when either side has no coins left; equal coins
		// count as a loss.
		if (round >= nbRounds || players [0].Coins <= 0 || players [1].Coins <= 0) {
			if (Debug.isDebugBuild) {
				Debug.Log ("End Game.");
			}
			if (players [0].Coins > players [1].Coins) {
				Save.SaveLastGameIsAVictory (true);
			} else {
				Save.SaveLastGameIsAVictory (false);
			}
			if (OnEndGame != null) {
				OnEndGame (round, players [0].Coins, players [1].Coins);
			}
		} else {
			round++;
			StartRound ();
		}
	}

	/// <summary>
	/// Coins rise only for a human winner, who also gains RoundNarutomakis scaled by the same
	/// multipliers, while a computer win subtracts its whole gain from Narutomakis. There is no
	/// round limit; the challenge ends only when Narutomakis reach zero or below.
	/// </summary>
	private void EndRoundKoiKoiChallenge() {
		List<Player> winners = new List<Player>();
		foreach(Player p in players) {
			if(p.IsRoundWinner) {				
				int gain = p.RoundPoints;
				gain = gain * bonusMultiplier * (koikoi + 1);
				if(koikoi == 3 && p.Id == playerId && !p.isComputer) {
					AchievementsHelper.UnlockKoiKoiCombo();
				}
				if(gain >= 20 && p.Id == playerId && !p.isComputer) {
					AchievementsHelper.UnlockSuperScore();
				}
				if (!p.isComputer) {
					p.Coins += gain;
					koiKoiChallenge.AddNarutomakis(p.RoundNarutomakis*bonusMultiplier*(koikoi+1));
				} else {
					koiKoiChallenge.SubstractNarutomakis(gain);
				}
				winners.Add(p);
				if(Debug.isDebugBuild) {
					Debug.Log("Points : " + p.RoundPoints + " Bonus : " + bonusMultiplier + " KoiKoi : " + (koikoi + 1) + " = " + gain);
				}
			} 
		}
		if (winners.Count == 1) {
			lastWinner = winners [0];
		} else {
			if (Debug.isDebugBuild) {
				Debug.Log ("Egalité");
			}
			lastWinner = container.OyaService ().CurrentOya;
		}
		if (Debug.isDebugBuild) {
			Debug.Log ("Player : " + players [0].Coins + " | CPU : " + players [1].Coins);
		}
		if (OnEndRound != null) {
			OnEndRound (round, players[0].Coins, players[1].Coins);
		}
		if (koiKoiChallenge.Narutomakis <= 0) {
			if (Debug.isDebugBuild) {
				Debug.Log ("End Game.");
			}
			koiKoiChallenge.EndGame();
		} else {			
			ContinueChallenge ();
		}
	}

	/// <summary>
	/// Public so the challenge can also be continued from outside; it advances the round before the
	/// next deal.
	/// </summary>
	public void ContinueChallenge() {
		round++;
		koiKoiChallenge.NextGame ();
		StartRound ();
	}

	/// <summary>
	/// Restores the round counter, announces the game start with the player's coins and 0 for the
	/// opponent, then deals.
	/// </summary>
	public void ResumeChallenge(int round) {
		this.round = round;
		if(OnGameStart != null) {
			OnGameStart (round, KoiKoiController.instance.players[0].Coins, 0);
		}
		StartRound ();
	}

	//YAKUS

	void Hiki(Card cardPlayed, List<Card> baCards) {
		if(Debug.isDebugBuild) {
			Debug.Log("Hiki");
		}
		container.YakuAnimationService().Hiki(cardPlayed, baCards);	
	}

	/// <summary>
	/// Gives the played card and every listed card to the current player, refreshes its zone, then
	/// continues the turn.
	/// </summary>
	void OnHiki(Card cardPlayed, List<Card> cards) {
		CurrentPlayer.GainCard(cardPlayed);
		foreach(Card c in cards) {
			CurrentPlayer.GainCard(c);
		}
		CurrentPlayer.playerZone.RefreshView();
		NextStep ();
	}

	/// <summary>
	/// Raising koikoi increases every later payout of this round; the round goes on with the other
	/// player.
	/// </summary>
	void KoiKoi() {
		if(Debug.isDebugBuild) {
			Debug.Log("KoiKoi !");
		}
		koikoi++;
		if(OnBonus != null) {
			OnBonus(bonusMultiplier * (koikoi + 1));
		}
		NextPlayer ();
	}

	/// <summary>
	/// Marks the current player as round winner and settles the round at once.
	/// </summary>
	void Stop() {
		if(Debug.isDebugBuild) {
			Debug.Log("Stop.");
		}
		CurrentPlayer.IsRoundWinner = true;
		EndRound ();
	}
		
}
