/*
 * Chooses which player acts first (the oya) at the start of a round. Oya gives it to the last
 * winner, to player 0 in a challenge, or has each player draw a card that OyaCoroutine animates
 * and reveals. OyaProcess then discards both cards, rebuilds the deck through the setup service
 * and gives the oya to the lower month. In the tutorial, that last step waits for the tutorial's
 * OnOyaProcess event instead of running at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using com.ralnevo.rank_up.service;
using com.ralnevo.rank_up;

public class KoiKoiOyaService{

	private KoiKoiController controller;
	private KoiKoiSetupService setupService;
	private Text oyaMonthOpponentTxt;
	private Text oyaMonthPlayerTxt;
	/// <summary>
	/// Holds the last player passed to DetermineOya and is null until one is chosen.
	/// </summary>
	private Player oya;

	public delegate void KoiKoiOyaAction();
	public static event KoiKoiOyaAction OnOya;
	public static event KoiKoiOyaAction OnOyaSound;

	public delegate void KoiKoiOyaParticles(Card card);
	public static event KoiKoiOyaParticles OnOyaParticles;

    public KoiKoiOyaService(KoiKoiController ctrl, KoiKoiSetupService setup, Text oyaMonthOpponent, Text oyaMonthPlayer){
		controller = ctrl;
		setupService = setup;
		oyaMonthOpponentTxt = oyaMonthOpponent;
		oyaMonthPlayerTxt = oyaMonthPlayer;
	}

    #region APIs
	public Player CurrentOya{
		get{ return oya; }
	}
    #endregion
	
	/// <summary>
	/// With no previous winner and no challenge, each player draws one card and the two cards fly
	/// to mirrored spots (z -5 and 5) before flipping; the comparison waits for OyaCoroutine's 3
	/// second pause, which covers the 1 s delay plus the 1.5 s move.
	/// </summary>
	public void Oya(){

		if(Debug.isDebugBuild){ UnityEngine.Debug.Log("Oya"); }
		if(Debug.isDebugBuild){ UnityEngine.Debug.Log(controller.deck); }

		if(controller.LastWinner == null){

			if(controller.koiKoiChallenge != null){
				DetermineOya(controller.players[0]);
			}
			else{
				// Creo le carte del primo turno
				foreach(Player p in controller.players){
					p.OyaCard = controller.deck.TakeFirstCard();
				}

				// Animo
				iTween.MoveTo(controller.players[0].OyaCard.gameObject, iTween.Hash("x", 9, "y", 12, "z", -5, "isLocal", true, "time", 1.5f, "delay", 1, "oncomplete", "FlipUp"));
				iTween.MoveTo(controller.players[1].OyaCard.gameObject, iTween.Hash("x", 9, "y", 12, "z", 5, "isLocal", true, "time", 1.5f, "delay", 1, "oncomplete", "FlipUp"));
				controller.StartCoroutine(OyaCoroutine());
			}
		}
		else{
            DetermineOya(controller.LastWinner);
		}

	}

	private IEnumerator OyaCoroutine(){

		yield return new WaitForSeconds(3f);

		oyaMonthOpponentTxt.text = Lang.Str(controller.players[1].OyaCard.Month.ToString());
		oyaMonthPlayerTxt.text = Lang.Str(controller.players[0].OyaCard.Month.ToString());

		// The lower month wins, so the particles go on that card; a tie gets no particles and is
		// redrawn in OyaProcess.
		if(controller.players[0].OyaCard.Month < controller.players[1].OyaCard.Month){
			if(OnOyaParticles != null){ OnOyaParticles(controller.players[0].OyaCard); }
		}
		else if(controller.players[0].OyaCard.Month > controller.players[1].OyaCard.Month){
			if(OnOyaParticles != null){ OnOyaParticles(controller.players[1].OyaCard); }
		}
		if(OnOyaSound != null){ OnOyaSound(); }

		oyaMonthOpponentTxt.gameObject.SetActive(true);
		oyaMonthPlayerTxt.gameObject.SetActive(true);
		iTween.ScaleFrom(oyaMonthOpponentTxt.gameObject, iTween.Hash("y", 0, "z", 0, "easeType", "easeOutElastic", "time", 2f));
		iTween.ScaleFrom(oyaMonthPlayerTxt.gameObject, iTween.Hash("y", 0, "z", 0, "easeType", "easeOutElastic", "time", 2f));
		
		yield return new WaitForSeconds(2f);

		if(UnityEngine.Debug.isDebugBuild){ Debug.Log(controller.deck); }

		if(controller.Tutorial != null){

			yield return new WaitForSeconds(2f);

			oyaMonthOpponentTxt.gameObject.SetActive(false);
			oyaMonthPlayerTxt.gameObject.SetActive(false);

			controller.Tutorial.Popup4();
			// OyaProcess removes itself from this event when it runs, so one tutorial signal
			// finishes the draw only once.
			KoiKoiTutorial.OnOyaProcess += OyaProcess;
		}
		else{
			oyaMonthOpponentTxt.gameObject.SetActive(false);
			oyaMonthPlayerTxt.gameObject.SetActive(false);
			OyaProcess();
		}
	}

	private void OyaProcess(){

		KoiKoiTutorial.OnOyaProcess -= OyaProcess;

		if(UnityEngine.Debug.isDebugBuild){ Debug.Log("OyaProcess"); }
		if(UnityEngine.Debug.isDebugBuild){ Debug.Log(controller.deck); }

		if(controller.players[0].OyaCard != null){ GameObject.Destroy(controller.players[0].OyaCard.gameObject); }
		if(controller.players[1].OyaCard != null){ GameObject.Destroy(controller.players[1].OyaCard.gameObject); }

		// Prepare clears and rebuilds a shuffled deck, so on a tie the repeated Oya call draws
		// both cards from a fresh deck.
		setupService.Prepare();

		if(controller.players[0].OyaCard.Month == controller.players[1].OyaCard.Month){
			Oya();
		}
		else if(controller.players[0].OyaCard.Month < controller.players[1].OyaCard.Month){
			DetermineOya(controller.players[0]);
		}
		else{
			DetermineOya(controller.players[1]);
		}
	}

	private void DetermineOya(Player p){
		oya = p;
		controller.CurrentPlayerId = p.Id;

		if(OnOya != null){ OnOya(); }
	}
}
