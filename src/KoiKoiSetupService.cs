/*
 * Resets and deals a round. Prepare clears the ba, each player's zone, hand and round scores, and
 * replaces the deck with a new shuffled one. CreateBa deals eight cards to each player in
 * coroutines run on the controller. Once both hands are complete, the deal either restarts or goes
 * on to lay out the ba, after which play passes to the current player or to the tutorial.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using com.ralnevo.rank_up;
using com.ralnevo.rank_up.service;
using com.ralnevo.rank_up.data;

public class KoiKoiSetupService {

    private KoiKoiController controller;
	private List<Player> playersWithCompletedHand;

    public delegate void SetupAction();
    public static event SetupAction OnCardGiven;

	// Ctor
	//---------------------------------------------
    public KoiKoiSetupService(KoiKoiController ctrl){
		controller = ctrl;
		playersWithCompletedHand = new List<Player>();
	}

	// Init
	//---------------------------------------------
	public void Prepare(){
		if(UnityEngine.Debug.isDebugBuild){ UnityEngine.Debug.Log("Prepare"); }

		controller.ba.Clear();
		
		foreach(Player p in controller.players){
			p.playerZone.Clear();
            p.IsRoundWinner = false;
            p.RoundPoints = 0;
            p.RoundNarutomakis = 0;
			p.Hand.Clear();
		}

		CreateDeck();
	}

	private void CreateDeck(){
		if(UnityEngine.Debug.isDebugBuild){ UnityEngine.Debug.Log("CreateDeck"); }
		if(UnityEngine.Debug.isDebugBuild){ UnityEngine.Debug.Log(controller.deck); }

		controller.deck.Clear();

		if(UnityEngine.Debug.isDebugBuild){ UnityEngine.Debug.Log(controller.deck); }

		controller.deck.Create();
		controller.deck.Shuffle();
	}

	// Setup
	//---------------------------------------------
	public void CreateBa(){
		if(UnityEngine.Debug.isDebugBuild){ UnityEngine.Debug.Log("CreateBa"); }
		GivePlayersCards();
	}

	private void GivePlayersCards(){
		if(UnityEngine.Debug.isDebugBuild){ UnityEngine.Debug.Log("GivePlayersCards"); }
		playersWithCompletedHand.Clear();
		
		foreach(Player p in controller.players){
			controller.StartCoroutine(DistributeCard(p));
		}
	}

	/// <summary>
	/// Cards come 0.25 s apart, so a hand takes 2 s; both players' coroutines run at once and draw
	/// in turn from the shared deck, with OnCardGiven raised before each draw.
	/// </summary>
	IEnumerator DistributeCard(Player p){
		for(int i = 0; i < 8; i++){
			if(OnCardGiven != null){ OnCardGiven(); }
			p.Hand.Add(controller.deck.TakeFirstCard());
			yield return new WaitForSeconds(0.25f);
		}

		p.Hand.RefreshView();
		PlayerHandCompleted(p);
	}

	IEnumerator CreateBaCoroutine(){
		for(int i = 0; i < controller.ba.cardsNumber; i++){
			Card c = controller.deck.TakeFirstCard();
			Vector3 pos = c.gameObject.transform.position;
			// Each ba card is lowered to world height 0.1 before it joins the ba.
			pos.y = 0.1f;
			c.gameObject.transform.position = pos;
			controller.ba.Add(c);
            yield return new WaitForSeconds(0.2f);
		}

		// If the ba reports it must redeal, the whole deal starts over from Prepare.
		if(controller.ba.MustRedeal()){
			Prepare();
			CreateBa();
		}
		else{
			controller.BonusMultiplier = 1;

			if(controller.Tutorial != null){
				controller.Tutorial.Popup6();
			}
			else{
				controller.CurrentPlayerMustPlay();
			}
		}
	}

	private void PlayerHandCompleted(Player p){
		if(!playersWithCompletedHand.Contains(p)){
			playersWithCompletedHand.Add(p);

			// A count of 2 means both deal coroutines have finished; the Contains check stops a
			// repeated call from counting one player twice.
			if(playersWithCompletedHand.Count == 2){

				// Check if is première or HimoArashi || Kasu Arashi
				bool firstHand = true;

				foreach(Player player in playersWithCompletedHand){
					List<Month> complete = player.Hand.CompleteMonths();
                    // Any complete month, or exactly four pairs, in either hand voids the deal and
                    // forces a full redeal.
                    if(complete.Count > 0 || player.Hand.CountPairs() == 4){
                        firstHand = false;
					}
				}

				// Se non sono completati non dà problemi, passo direttamente a riempire il ba
				if(firstHand){
					controller.StartCoroutine(CreateBaCoroutine());
				}
				// Se ci sono
				else{
                    Prepare();
                    CreateBa();
                }
			}
		}
	}

}
