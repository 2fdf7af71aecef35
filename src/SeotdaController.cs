/*
 * Runs a card game round by round: it deals two cards each, collects a fixed ante, holds two
 * betting auctions, reveals hands, pays the pot, applies a bonus, then eliminates broke players.
 * Control moves through chained coroutines and static events. The controller asks a player to act,
 * and the reply comes back through the SeotdaPlayer events subscribed in OnEnable, whose handlers
 * call NextPlayer to keep the turn going. Shared state is the dealer and current-player indices,
 * the pot, the best bidder and the auction counter. The index setters also repaint the UI, so
 * every assignment through them has a visible effect.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class SeotdaController : MonoBehaviour
{
	public static bool TEST = false;

	public Deck deck;
	public List<SeotdaPlayer> players;

	private int currentDealerIndex;
	private int currentPlayerIndex;
	private int pot;

	/// <summary>
	/// This is the player whose bid the others must match; when the turn comes back to them, the
	/// auction ends. It is null until the dealer's opening bet.
	/// </summary>
	private SeotdaPlayer bestBidPlayer;

	/// <summary>
	/// Holds 1 or 2 for the auction in progress and is reset each round.
	/// </summary>
	private int numAuction;
	/// <summary>
	/// Counts rounds finished over the whole game and drives the ante increases.
	/// </summary>
	private int numTurn;

	private static int PLAYER_COINS = 1000;

	private int startingBid = 10;

	/// <summary>
	/// The setter wraps past the end to 0 and skips players who have left by re-entering itself. It
	/// then marks the dealer's coin red and all others white.
	/// </summary>
	private int CurrentDealerIndex
	{
		get { return currentDealerIndex; }

		set
		{
			currentDealerIndex = value;

			if (currentDealerIndex >= players.Count)
				CurrentDealerIndex = 0;
			else if (players[currentDealerIndex].HasLeft)
				CurrentDealerIndex++;

			foreach (SeotdaPlayer player in players)
				StartCoroutine (SetCoinColor (player.playerUI.transform.Find("Panel").Find("Coins").gameObject, new Color (1f, 1f, 1f)));

			StartCoroutine (SetCoinColor (Dealer.playerUI.transform.Find("Panel").Find("Coins").gameObject, new Color (1f, 0f, 0f)));
		}
	}

	/// <summary>
	/// Plays a flip animation: the x scale shrinks from 1 to 0 in 0.1 steps, the color swaps at
	/// zero width, and the coin grows back. Nothing happens if the color already matches, so
	/// repainting all players animates only those that change.
	/// </summary>
	private IEnumerator SetCoinColor(GameObject coin, Color color)
	{
		if(coin.GetComponent<Image>().color != color)
		{
			Vector3 scale = coin.transform.localScale;
			
			for(float i = 1; i > 0; i -= 0.1f)
			{
				scale.x = i;
				coin.transform.localScale = scale;
				yield return new WaitForSeconds(0.01f);
			}
			
			scale.x = 0;
			coin.transform.localScale = scale;
			coin.GetComponent<Image>().color = color;
			
			for(float i = 0; i < 1; i += 0.1f)
			{
				scale.x = i;
				coin.transform.localScale = scale;
				yield return new WaitForSeconds(0.01f);
			}
			
			scale.x = 1;
			coin.transform.localScale = scale;
		}
	}

	/// <summary>
	/// Resets the stored index to 0 if EndRound removed players and the list became shorter than
	/// it.
	/// </summary>
	private SeotdaPlayer Dealer
	{
		get
		{
			if(currentDealerIndex > players.Count - 1)
				currentDealerIndex = 0;

			return players[currentDealerIndex];
		}
	}

	/// <summary>
	/// Uses the same wrap-and-skip as the dealer index. It then turns the active player's coin text
	/// green, brings their panel to the front and raises OnNextPlayer.
	/// </summary>
	private int CurrentPlayerIndex
	{
		get { return currentPlayerIndex; }

		set
		{
			currentPlayerIndex = value;

			if (currentPlayerIndex >= players.Count)
				CurrentPlayerIndex = 0;
			else if (players[CurrentPlayerIndex].HasLeft)
				CurrentPlayerIndex++;

			foreach(SeotdaPlayer player in players)
				player.playerUI.transform.Find("Panel").Find("CoinsTxt").GetComponent<Text>().color = new Color(1f, 1f, 1f);

			CurrentPlayer.playerUI.transform.Find("Panel").Find("CoinsTxt").GetComponent<Text>().color = new Color(0f, 1f, 0f);

			CurrentPlayer.playerUI.transform.SetAsLastSibling();

			if (OnNextPlayer != null)
				OnNextPlayer ();
		}
	}

	private SeotdaPlayer CurrentPlayer
	{
		get { return players[currentPlayerIndex]; }
	}

	private int Pot
	{
		get { return pot; }

		set
		{
			pot = value;

			if(OnPotChange != null)
				OnPotChange (pot);
		}
	}

	/// <summary>
	/// Returns the highest Bid among all players, or 0 when nobody has bid; follow and outbid
	/// amounts are computed from it.
	/// </summary>
	private int CurrentBid
	{
		get
		{
			int maxBid = 0;

			foreach(SeotdaPlayer player in players)
			{
				if(player.Bid > maxBid)
					maxBid = player.Bid;
			}

			return maxBid;
		}
	}

	#region Delegates

	public delegate void SeotdaGameAction();
	public static event SeotdaGameAction OnRoundStart;
	public static event SeotdaGameAction OnVictory;
	public static event SeotdaGameAction OnDefeat;

	public delegate void SeotdaGameMessageAction(string message);
	public static event SeotdaGameMessageAction OnGameMessage;

	public delegate void SeotdaGainsAction(List<SeotdaPlayer> winners);
	public static event SeotdaGainsAction OnGains;

	public delegate void SeotdaPotAction(int value);
	public static event SeotdaPotAction OnPotChange;

	public static event SeotdaGameAction OnNextPlayer;

	public delegate void SeotdaUIAction(SeotdaPlayer player, int bonus, int coins);
	public static event SeotdaUIAction OnBonusPanel;

	#endregion

	private void Start()
	{
		Screen.orientation = ScreenOrientation.Landscape;
		SeotdaPlayerIA.Reset ();

		UnityEngine.Analytics.Analytics.CustomEvent("SeotdaGameStart", new Dictionary<string, object>());


		foreach (SeotdaPlayer player in players)
			player.Coins = PLAYER_COINS;

		CurrentDealerIndex = Random.Range(0, players.Count);
		
		StartRound ();
	}

	/// <summary>
	/// Subscribes to static player events; OnDisable removes the same handlers, so a disabled
	/// controller stops reacting.
	/// </summary>
	private void OnEnable()
	{
		SeotdaPlayer.OnDealerBet += OnDealerBet;
		SeotdaPlayer.OnPlayerBet += OnPlayerBet;
		SeotdaPlayer.OnPlayerGiveUp += OnPlayerGiveUp;
		SeotdaPlayer.OnPlayerFollow += OnPlayerFollow;
		SeotdaPlayer.OnPlayerOutbid += OnPlayerOutbid;
	}

	private void OnDisable()
	{
		SeotdaPlayer.OnDealerBet -= OnDealerBet;
		SeotdaPlayer.OnPlayerBet -= OnPlayerBet;
		SeotdaPlayer.OnPlayerGiveUp -= OnPlayerGiveUp;
		SeotdaPlayer.OnPlayerFollow -= OnPlayerFollow;
		SeotdaPlayer.OnPlayerOutbid -= OnPlayerOutbid;
	}

	/// <summary>
	/// Resets per-round state before dealing. While bestBidPlayer is null, OnPlayerGiveUp does not
	/// advance the turn.
	/// </summary>
	private void StartRound()
	{
		if (OnRoundStart != null)
			OnRoundStart ();

		numAuction = 0;
		Pot = 0;
		bestBidPlayer = null;

		foreach (SeotdaPlayer player in players)
			player.StartRound ();
		
		StartCoroutine (StartRoundCoroutine());

		UnityEngine.Analytics.Analytics.CustomEvent("SeotdaRoundStart", new Dictionary<string, object>());
	}

	private IEnumerator StartRoundCoroutine()
	{
		Distribution ();

		if (OnGameMessage != null)
			OnGameMessage (Lang.Str("everyone_put") + " " + startingBid + " " + Lang.Str("coins"));
		
		yield return new WaitForSeconds(1);
		
		// StartingBid is started here but not waited on. It spends 0.5 s per player, so the next
		// steps can begin while antes are still being taken.
		StartCoroutine (StartingBid ());
		
		yield return new WaitForSeconds(1);
		
		LookAtFirstCard ();
		
		yield return new WaitForSeconds(1);
		
		StartAuction ();
		
		yield return new WaitForSeconds(1);
	}
	
	/// <summary>
	/// Rebuilds and shuffles a fresh deck each round, then gives each player two consecutive cards
	/// in list order.
	/// </summary>
	private void Distribution()
	{
		deck.Clear ();
		deck.Create ();
		deck.Shuffle ();
		
		foreach (SeotdaPlayer player in players)
		{
			for (int i = 0; i < 2; i++)
				player.AddCard (deck.TakeFirstCard ());
		}
	}
	
	/// <summary>
	/// A player short of the ante pays all they have: 7 coins against an ante of 10 puts 7 in the
	/// pot and leaves 0.
	/// </summary>
	private IEnumerator StartingBid()
	{
		foreach (SeotdaPlayer player in players)
		{
			int value = startingBid;

			if (player.Coins < startingBid)
			{
				value = player.Coins;
				Pot += player.Coins;
				player.Coins = 0;
			}
			else
			{
				player.Coins -= startingBid;
				Pot += startingBid;
			}

			player.PutCoinsInPot (value);

			yield return new WaitForSeconds(0.5f);
		}
	}
	
	private void LookAtFirstCard()
	{
		foreach (SeotdaPlayer player in players)
		{
			if (player.isRealPlayer)
				player.RevealFirstCard ();
		}
	}
	
	private void StartAuction()
	{
		numAuction++;

		string text = string.Empty;
		if (numAuction == 1)
			text = "first_auction";
		else if (numAuction == 2)
			text = "second_auction";

		if (OnGameMessage != null)
			OnGameMessage (Lang.Str(text));

		StartCoroutine (StartAuctionCoroutine ());
	}

	private IEnumerator StartAuctionCoroutine()
	{
		if(Debug.isDebugBuild) Debug.Log ("Début de l'enchère n°" + numAuction);
		
		// The turn starts at the dealer, who must place the opening bet.
		CurrentPlayerIndex = CurrentDealerIndex;

		yield return new WaitForSeconds(1);

		Dealer.DealerMustBet ();
	}

	/// <summary>
	/// Ignores the player argument: the dealer is the one betting and becomes the bid to match.
	/// </summary>
	private void OnDealerBet(SeotdaPlayer player, int value)
	{
		bestBidPlayer = Dealer;

		Dealer.Bet (value);
		Dealer.ShowAction (Lang.Str("bet") + " " + value + " " + Lang.Str("coins"));
		
		NextPlayer ();
	}

	/// <summary>
	/// Adds every bet reported by a player to the pot.
	/// </summary>
	private void OnPlayerBet(SeotdaPlayer player, int value)
	{
		Pot += value;
	}

	private void NextPlayer()
	{
		StartCoroutine (NextPlayerCoroutine ());
	}

	/// <summary>
	/// Waits a second, then passes the turn. Reaching bestBidPlayer again means everyone has
	/// answered the last raise, so the auction ends and that player becomes dealer for the next
	/// one.
	/// </summary>
	private IEnumerator NextPlayerCoroutine()
	{
		yield return new WaitForSeconds(1);

		CurrentPlayer.HideAction ();

		CurrentPlayerIndex++;
				
		if (CurrentPlayer == bestBidPlayer)
		{
			CurrentDealerIndex = CurrentPlayerIndex;

			// After the first auction, everyone's first card is shown, real players see their
			// second card, and the second auction starts. After the second auction, hands are
			// compared.
			if (numAuction == 1)
			{
				RevealFirstCard ();
				LookAtSecondCard ();
				
				StartAuction ();
			}
			else if (numAuction == 2)
			{
				Revelation ();
			}
		}
		else
		{
			CurrentPlayer.ChooseAnAction (bestBidPlayer);
		}
	}

	private void RevealFirstCard()
	{
		foreach (SeotdaPlayer player in players)
		{
			player.RevealFirstCard ();
		}
	}

	private void LookAtSecondCard()
	{
		foreach (SeotdaPlayer player in players)
		{
			if (player.isRealPlayer)
				player.RevealSecondCard ();
		}
	}
	
	private void Revelation()
	{
		if(Debug.isDebugBuild) Debug.Log ("Révélation");
		
		RevealSecondCard ();
		
		StartCoroutine (CheckCombinationsCoroutine ());
	}
	
	private void RevealSecondCard()
	{
		foreach (SeotdaPlayer player in players)
		{
			player.RevealSecondCard ();
		}
	}

	/// <summary>
	/// Skips players who have left. The highest combination wins and ties share; bestCombination
	/// starts at 0, so when every remaining hand scores 0 they all win. The pot is split by integer
	/// division: 100 over three winners gives 33 each.
	/// </summary>
	private IEnumerator CheckCombinationsCoroutine()
	{
		yield return new WaitForSeconds(2);

		int bestCombination = 0;
		List<SeotdaPlayer> winners = new List<SeotdaPlayer> ();

		foreach (SeotdaPlayer player in players)
		{
			if (player.HasLeft)
				continue;

			int combination = player.Combination ();

			if(Debug.isDebugBuild) Debug.Log (combination);
			
			if (combination > bestCombination)
			{
				winners.Clear ();
				winners.Add (player);
				
				bestCombination = combination;
			}
			else if (combination == bestCombination)
			{
				winners.Add (player);
			}
		}

		int gain = pot / winners.Count;

		foreach (SeotdaPlayer winner in winners)
			winner.Coins += gain;
		
		StartCoroutine (GainsCoroutine (winners, bestCombination));
	}
	
	/// <summary>
	/// Builds a comma-separated name list and picks the singular, plural or second-person message.
	/// Only a single winner can get a bonus; a shared pot ends the round directly.
	/// </summary>
	private IEnumerator GainsCoroutine(List<SeotdaPlayer> winners, int bestCombination)
	{
		string winnersStr = string.Empty;
		int numWinners = 0;
		
		foreach (SeotdaPlayer winner in winners)
		{
			if (numWinners > 0)
				winnersStr += ", ";
			
			winnersStr += winner.Pseudo;
			
			numWinners++;
		}

		if (OnGameMessage != null)
		{
			if (numWinners == 1)
			{
				if (winners[0].isRealPlayer)
					OnGameMessage (Lang.Str("you_take_the_bids") + " !");
				else
					OnGameMessage (winnersStr + " " + Lang.Str("takes_the_bids") + " !");
			}				
			else
				OnGameMessage (winnersStr + " " + Lang.Str("take_the_bids") + " !");
		}
		
		yield return new WaitForSeconds(1);
		
		if (OnGains != null)
			OnGains (winners);
	
		yield return new WaitForSeconds(1.5f);

		if (winners.Count == 1) { // Bonus
			StartCoroutine (ApplyBonus(winners[0], bestCombination));
		}
		else
		{
			Pot = 0;
			EndRound ();
		}
	}

	private IEnumerator ApplyBonus(SeotdaPlayer winner, int combinationValue)
	{
		int bonus = SeotdaCombinationHelper.Bonus (combinationValue);

		if (bonus > 0)
		{
			// Each other remaining player pays (bonus - 1) times the top bid: a month pair (bonus
			// 3) with a top bid of 40 costs each of them 80 coins.
			int value = (bonus-1) * CurrentBid;

			if (OnBonusPanel != null)
				OnBonusPanel (winner, bonus, value);

			yield return new WaitForSeconds(5);

			foreach (SeotdaPlayer player in players) 
			{
				if (!player.HasLeft && player != winner)
				{
					player.GiveCoins (value, winner);
					yield return new WaitForSeconds(1);
				}
			}
		}

		Pot = 0;
		EndRound ();
	}

	/// <summary>
	/// Counts the players still in and stops as soon as a second one is found. If only one remains,
	/// they take the pot at once and the round ends with a score of 0, which yields no bonus.
	/// Otherwise play continues only once an opening bid exists.
	/// </summary>
	private void OnPlayerGiveUp(SeotdaPlayer player)
	{
		SeotdaPlayer remainingPlayer = null;
		bool only = true;
		
		foreach (SeotdaPlayer pl in players)
		{
			if (pl.HasLeft)
				continue;
			
			if(remainingPlayer == null)
				remainingPlayer = pl;
			else
			{
				only = false;
				break;
			}
		}
		
		if(only)
		{
			remainingPlayer.Coins += Pot;
			Pot = 0;
			
			List<SeotdaPlayer> winners = new List<SeotdaPlayer>();
			winners.Add(remainingPlayer);
			
			StartCoroutine(GainsCoroutine(winners, 0));
		}
		else if(bestBidPlayer != null)
		{
			NextPlayer ();
		}
	}

	private void OnPlayerFollow(SeotdaPlayer player)
	{
		// Pays only the difference: with a top bid of 40 and an own bid of 10, the player bets 30.
		player.Bet (CurrentBid - player.Bid);

		NextPlayer ();
	}

	/// <summary>
	/// The raiser becomes both the bid to match and the dealer index, so the auction runs a full
	/// lap from them.
	/// </summary>
	private void OnPlayerOutbid(SeotdaPlayer player)
	{
		bestBidPlayer = player;
		
		CurrentDealerIndex = CurrentPlayerIndex;

		// The first bid is the ante, and later raises double the top bid: with a top bid of 40 and
		// an own bid of 10, the player bets 70 and reaches 80.
		if (CurrentBid == 0)
			player.Bet (startingBid);
		else
			player.Bet(CurrentBid * 2 - player.Bid);

		NextPlayer ();
	}

	private void EndRound()
	{
		// Every fifth round raises the ante: 20 at round 5, 50 at round 10, then doubling (100 at
		// 15, 200 at 20).
		numTurn++;

		if (numTurn % 5 == 0)
		{
			if (numTurn == 5)
				startingBid = 20;
			else if (numTurn == 10)
				startingBid = 50;
			else
				startingBid *= 2;
		}

		bool gameOver = false;

		// i advances only when no player was removed, because RemoveAt shifts the next player into
		// slot i.
		for (int i = 0; i < players.Count;)
		{
			players [i].HideAction ();
			
			if (players [i].Coins <= 0)
			{
				players [i].Eliminate ();
				players.RemoveAt (i);
			}
			else
				i++;
		}

		// The game ends in victory when only the real player is left and in defeat when no real
		// player is left; otherwise another round starts.
		if (players.Count == 1 && players [0].isRealPlayer)
		{
			gameOver = true;
			Victory ();
		}
		else
		{
			bool realPlayerRemaining = false;

			foreach (SeotdaPlayer player in players)
			{
				if (player.isRealPlayer)
				{
					realPlayerRemaining = true;
					
					break;
				}
			}
			
			if (!realPlayerRemaining)
			{
				gameOver = true;
				Defeat ();
			}
		}

		if (!gameOver)
			StartRound ();
	}

	private void Victory()
	{
		UnityEngine.Analytics.Analytics.CustomEvent("SeotdaVictory", new Dictionary<string, object>());

		if (OnVictory != null)
			OnVictory ();
	}

	private void Defeat()
	{
		UnityEngine.Analytics.Analytics.CustomEvent("SeotdaDefeat", new Dictionary<string, object>());

		if (OnDefeat != null)
			OnDefeat ();
	}
}
