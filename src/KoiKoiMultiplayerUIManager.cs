/*
 * A Unity component that drives the screen for an online Koi-Koi match. OnEnable subscribes it to
 * controller, yaku-animation, card, player and view-button events, and OnDisable unsubscribes it;
 * each callback updates texts, panels, the camera blur and iTween animations. Button handlers
 * either send a message to the opponent through the multiplayer manager or call back into the
 * controller. They also raise the static UIAction events that other listeners use for sounds,
 * particles and game flow. Shared state is the two cards offered in the choose panel, a flag
 * tracking whether the coins panel is shifted aside, and a flag that lets end-of-game handling run
 * once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using GooglePlayGames.BasicApi.Multiplayer;

public class KoiKoiMultiplayerUIManager : MonoBehaviour {

	/// <summary>
	/// Signature with no arguments, shared by every static event below. Because the events are
	/// static, listeners subscribe without needing a reference to this component.
	/// </summary>
	public delegate void UIAction();

	/// <summary>
	/// Raised only after the koi-koi panel has been shown for two seconds, whereas OnKoiKoiSound
	/// and OnKoiKoiParticles fire as soon as the panel appears.
	/// </summary>
	public static event UIAction OnKoiKoi;
	public static event UIAction OnKoiKoiSound;
	public static event UIAction OnKoiKoiParticles;
	/// <summary>
	/// Raised after the stop panel's two-second display, later than OnStopSound and
	/// OnStopParticles.
	/// </summary>
	public static event UIAction OnStop;
	public static event UIAction OnStopSound;
	public static event UIAction OnStopParticles;
	public static event UIAction OnQuitPanelOpened;
	public static event UIAction OnQuitPanelClosed;
	public static event UIAction OnHelpPanelOpened;
	public static event UIAction OnHelpPanelClosed;
	/// <summary>
	/// Raised on every counting step of CoinsEnumerator, including the last one, where the values
	/// already match.
	/// </summary>
	public static event UIAction OnCoinSound;
	public static event UIAction OnChooseACardSound;
	/// <summary>
	/// Raised when a card is picked in the choose panel, before the controller is told which one.
	/// </summary>
	public static event UIAction OnCardChosen;
	public static event UIAction OnReturnToMenu;

	public KoiKoiMultiplayerController controller;

	public GameObject yakuDialog;
	public Text yakuTxt;
	public Text roundTxt;
	public Text levelTxt;
	public Text bonusTxt;
	public Text playerCoinsTxt;
	public Text opponentCoinsTxt;
	public GameObject yourTurnPanel;
	public GameObject koikoiPanel;
	public GameObject stopPanel;
	public GameObject quitPanel;
	public GameObject helpPanel;
	public GameObject helpPanelContent;
	public GameObject scorePanel;
	public GameObject playerCoinsPanel;
	public GameObject UIBaseElements;
	public GameObject chooseACardPanel;
	public GameObject opponentLeftPanel;
	public Text playerNameTxt;
	public Text opponentNameTxt;

	/// <summary>
	/// Both dialog texts are looked up once in Awake from named children of yakuDialog.
	/// </summary>
	private Text yakuDialogScore;
	private Text yakuDialogBonus;

	/// <summary>
	/// True while the player coins panel is slid right. OnCardSelected and OnCardPlayed read it so
	/// that each shift is applied once and undone once.
	/// </summary>
	private bool playerCoinsIsMoved = false;

	/// <summary>
	/// Cards offered by OnChooseACard, kept until CardSelected maps the button index back to one of
	/// them.
	/// </summary>
	private Card cardFromCardPanel1, cardFromCardPanel2;
	/// <summary>
	/// Set by the first OnEndGame call; every later call returns at once, including the one made by
	/// VictoryByDefault.
	/// </summary>
	private bool isFinished = false;

	#region UI Methods

	/// <summary>
	/// Needs controller.player and controller.opponent to be assigned already. The coin texts are
	/// seeded with plain integers because CoinsEnumerator later parses them back with
	/// Convert.ToInt32.
	/// </summary>
	void Awake() {
		yakuDialogScore = yakuDialog.transform.Find("Image").Find("Points").GetComponent<Text>();
		yakuDialogBonus = yakuDialog.transform.Find("BonusTxt").GetComponent<Text>();
		playerCoinsTxt.text = controller.player.Coins.ToString();
		opponentCoinsTxt.text = controller.opponent.Coins.ToString();
		Translate();
	}

	/// <summary>
	/// Must mirror OnDisable handler for handler, since static events keep a reference to this
	/// instance until it is removed.
	/// </summary>
	void OnEnable() {
		KoiKoiMultiplayerController.OnGameStart += OnGameStart;
		KoiKoiMultiplayerController.OnPlayerName += OnPlayerName;
		KoiKoiMultiplayerController.OnOpponentNameReceived += OnOpponentNameReceived;
		KoiKoiMultiplayerController.OnRoundStart += OnRoundStart;
		KoiKoiYakuAnimationService.OnYakuDialog += OnYakuDialog;
		KoiKoiMultiplayerController.OnNewTurn += OnNewTurn;
		KoiKoiMultiplayerController.OnPlayerTurn += OnPlayerTurn;
		KoiKoiMultiplayerController.OnBonus += OnBonus;
		KoiKoiMultiplayerController.OnEndRound += OnEndRound;
		KoiKoiMultiplayerController.OnEndGame += OnEndGame;
		KoiKoiMultiplayerController.OnChooseACard += OnChooseACard;
		Player.OnCardSelected += OnCardSelected;
		Card.OnPlayed += OnCardPlayed;
		KoiKoiMultiplayerController.OnKoiKoiReceived += KoiKoiAnimation;
		KoiKoiMultiplayerController.OnStopReceived += StopAnimation;
		KoiKoiMultiplayerController.OnPlayerIsAlone += OnPlayerIsAlone;
		KoiKoiViewCardsBtn.OnViewCards += OnViewCards;
		KoiKoiViewCardsBtn.OnViewYakus += OnViewYakus;
	}

	void OnDisable() {
		KoiKoiMultiplayerController.OnGameStart -= OnGameStart;
		KoiKoiMultiplayerController.OnPlayerName -= OnPlayerName;
		KoiKoiMultiplayerController.OnOpponentNameReceived -= OnOpponentNameReceived;
		KoiKoiMultiplayerController.OnRoundStart -= OnRoundStart;
		KoiKoiYakuAnimationService.OnYakuDialog -= OnYakuDialog;
		KoiKoiMultiplayerController.OnNewTurn -= OnNewTurn;
		KoiKoiMultiplayerController.OnPlayerTurn -= OnPlayerTurn;
		KoiKoiMultiplayerController.OnBonus -= OnBonus;
		KoiKoiMultiplayerController.OnEndRound -= OnEndRound;
		KoiKoiMultiplayerController.OnEndGame -= OnEndGame;
		KoiKoiMultiplayerController.OnChooseACard -= OnChooseACard;
		Player.OnCardSelected -= OnCardSelected;
		Card.OnPlayed -= OnCardPlayed;
		KoiKoiMultiplayerController.OnKoiKoiReceived -= KoiKoiAnimation;
		KoiKoiMultiplayerController.OnStopReceived -= StopAnimation;
		KoiKoiMultiplayerController.OnPlayerIsAlone -= OnPlayerIsAlone;
		KoiKoiViewCardsBtn.OnViewCards -= OnViewCards;
		KoiKoiViewCardsBtn.OnViewYakus -= OnViewYakus;
	}
		
	#endregion

	#region UI Callbacks

	/// <summary>
	/// Every lookup is by child name, so each Yaku and Month enum name must match a child of
	/// helpPanelContent. A missing child makes Find return null and the GetComponent call throw.
	/// Language keys are built from the same names, for example "description_" plus the yaku name.
	/// </summary>
	private void Translate() {
		yourTurnPanel.gameObject.transform.Find("YourTurnTxt").GetComponent<Text>().text = Lang.Str("your_turn");
		yakuDialog.gameObject.transform.Find("Explications").GetComponent<Text>().text = Lang.Str("explications");
		chooseACardPanel.gameObject.transform.Find("Text").GetComponent<Text>().text = Lang.Str("choose_a_card");
		quitPanel.gameObject.transform.Find("ButtonYes").Find("Text").GetComponent<Text>().text = Lang.Str("yes");
		quitPanel.gameObject.transform.Find("ButtonNo").Find("Text").GetComponent<Text>().text = Lang.Str("nonono");
		quitPanel.gameObject.transform.Find("Txt").GetComponent<Text>().text = Lang.Str("leave_the_game");
		helpPanelContent.transform.Find("TextYaku").GetComponent<Text>().text = Lang.Str("yaku_table");
		foreach (Yaku i in Enum.GetValues(typeof(Yaku))) {
			helpPanelContent.transform.Find(i.ToString()).Find("DescriptionTxt").GetComponent<Text>().text = Lang.Str("description_" + i.ToString());
		}
		helpPanelContent.transform.Find("TextCardsByPoints").GetComponent<Text>().text = Lang.Str("the_cards");
		var lblPoints = new List<string>(new string[]{"Brights", "Animals", "Ribbons", "Plains"});
		foreach (string type in lblPoints) {
			helpPanelContent.transform.Find(type).Find("NbCardsTxt").GetComponent<Text>().text = Lang.Str("nbcards_" + type);
			// Plains gets only its card-count text; the other three types also get a description.
			if (type != "Plains") {
				helpPanelContent.transform.Find(type).Find("DescriptionTxt").GetComponent<Text>().text = Lang.Str("description_" + type);
			}
		}
		helpPanelContent.transform.Find("Sake").Find("SakeCardTxt").GetComponent<Text>().text = Lang.Str("sake_card");
		helpPanelContent.transform.Find("Sake").Find("SakeDescriptionTxt").GetComponent<Text>().text = Lang.Str("sake_description");
		helpPanelContent.transform.Find("TextCardsByMonths").GetComponent<Text>().text = Lang.Str("cards_by_months");
		foreach (Month i in Enum.GetValues(typeof(Month))) {
			helpPanelContent.transform.Find(i.ToString()).Find("Text").GetComponent<Text>().text = Lang.Str(i.ToString());
		}
		opponentLeftPanel.transform.Find("Text").GetComponent<Text>().text = Lang.Str("your_opponent_has_left_the_game");
	}

	private void OnGameStart(int round, int playerCoins, int opponentCoins) {
		playerCoinsTxt.text = "" + playerCoins;
		opponentCoinsTxt.text = "" + opponentCoins;
		// Shows the current round over the total, for example round 2 with nbRounds 6 gives "2/6".
		roundTxt.text = round + "/" + controller.nbRounds;
	}

	private void OnPlayerName(string name) {
		playerNameTxt.text = name;
	}

	private void OnOpponentNameReceived(string name) {
		opponentNameTxt.text = name;
	}

	private void OnRoundStart(int round, int playerCoins, int opponentCoins) {
		// Clears any blur and yaku dialog left over from the previous round's end.
		Camera.main.GetComponent<BlurOptimized>().enabled = false;
		yakuDialog.SetActive(false);
		roundTxt.text = round + "/" + controller.nbRounds;
		if (Save.IsTutorial()) {
			levelTxt.text = Lang.Str("tutorial");
		}
		else if (Save.LevelPlayed() == KoiKoiMultiplayerManager.MULTIPLAYER_LEVEL_ID) {
			levelTxt.text = "Online";
		}
		else {
			// LevelPlayed is shown plus one, so a stored 0 is displayed as "Level 1".
			levelTxt.text = "Level " + (Save.LevelPlayed()+1);
		}
	}

	private void OnYakuDialog(List<YakuEntity> yakus) {

		//We cant use ko-koi or stop if we are not the current player
		if (controller.CurrentPlayer != controller.player) {
			yakuDialog.transform.Find("ViewCardsBtn").gameObject.SetActive(false);
		}
		else {
			yakuDialog.transform.Find("ViewCardsBtn").gameObject.SetActive(true);
		}

		Camera.main.GetComponent<BlurOptimized>().enabled = true;
		// Empties the five slots YakuTxt1 to YakuTxt5; any slot missing from the dialog is
		// skipped.
		for (int i = 0; i < 5; i++) {
			Transform t = yakuDialog.transform.Find("YakuTxt" + (i + 1));
			if (t != null) {
				t.GetComponent<Text>().text = "";
			}
		}
		int j = 0, totalScore = 0;
		// j counts from 1 to match the slot names. Yakus beyond the last existing slot are not
		// displayed but still count toward the score. Example: yakus worth 5 and 1 with a
		// multiplier of 2 give (5 + 1) * 2 = 12.
		foreach (var yakEntity in yakus) {
			j++;
			Transform t = yakuDialog.transform.Find("YakuTxt" + j);
			if (t != null) {
				Text yakuText = t.GetComponent<Text>();
				yakuText.text = "" + yakEntity.yaku + " (" + yakEntity.points + " pts)";
			}
			totalScore += yakEntity.points;
		}
		totalScore *= controller.BonusMultiplier;
		yakuDialogScore.text = "" + totalScore;
		yakuDialog.SetActive(true);
		// Only the current player sees Koi-Koi and Stop. Koi-Koi stays visible but is not
		// clickable when that player's hand is empty.
		if (controller.CurrentPlayer != controller.player) {
			yakuDialog.transform.Find("KoiKoiBtn").gameObject.SetActive(false);
			yakuDialog.transform.Find("StopBtn").gameObject.SetActive(false);
		}
		else {
			yakuDialog.transform.Find("KoiKoiBtn").gameObject.SetActive(true);
			if (controller.CurrentPlayer.Hand.Cards.Count > 0) {
				yakuDialog.transform.Find("KoiKoiBtn").gameObject.GetComponent<Button>().interactable = true;
			}
			else {
				yakuDialog.transform.Find("KoiKoiBtn").gameObject.GetComponent<Button>().interactable = false;
			}
			yakuDialog.transform.Find("StopBtn").gameObject.SetActive(true);
		}
		
	}

	private void OnNewTurn() {
		yakuTxt.text = "";
	}

	private void OnPlayerTurn() {
		yourTurnPanel.SetActive(true);
		// Grows the panel from flat height and depth; YourTurnDezoom hides it again after two
		// seconds.
		iTween.ScaleFrom(yourTurnPanel, iTween.Hash("y", 0, "z",0, "easeType", "easeOutElastic", "time", 2.0f));
		StartCoroutine(YourTurnDezoom());
	}

	private IEnumerator YourTurnDezoom() {
		yield return new WaitForSeconds(2.0f);
		iTween.ScaleTo(yourTurnPanel, iTween.Hash("y", 0, "z", 0, "easeType", "easeOutElastic", "time", 0.6f));
		yourTurnPanel.SetActive(false);
	}

	private void OnBonus(int bonus) {
		// Both bonus texts are updated so the yaku dialog shows the current multiplier the next
		// time it opens.
		yakuDialog.SetActive(false);
		bonusTxt.text = "Bonus x" + bonus;
		yakuDialogBonus.text = "Bonus x" + bonus;
		iTween.PunchScale(bonusTxt.gameObject, iTween.Hash("x", 2, "y", 2, "z", 2, "easeType", "easeOutElastic", "time", 2.0f));
	}

	private void OnEndRound(int round, int playerCoins, int opponentCoins) {
		roundTxt.text = round + "/" + controller.nbRounds;
		// Coin totals are counted toward their new values step by step rather than set directly.
		StartCoroutine(CoinsEnumerator(playerCoins, opponentCoins));
	}

	private void OnEndGame(int round, int playerCoins, int opponentCoins){
		if (isFinished) { // Fix double callback
			return;
		}
		isFinished = true;

		// Logged only in development builds.
		if (Debug.isDebugBuild) {
			Debug.Log("UI OnEndGame");
		}
		Camera.main.GetComponent<BlurOptimized>().enabled = false;
		scorePanel.transform.Find("CardImg").gameObject.SetActive(false);
		AchievementsHelper.UnlockIHavePlayedOnline();
		AchievementsHelper.TrueCardPlayerProgression();
		// Only a strict win unlocks the expert progression and plays the "win" trigger. A draw
		// uses the "lose" camera trigger with the draw text.
		if (playerCoins > opponentCoins) {
			AchievementsHelper.OnlineKoiKoiExpertProgression();
			Camera.main.GetComponent<Animator>().SetTrigger("win");
			scorePanel.transform.Find("ResultTxt").GetComponent<Text>().text = Lang.Str("victory");
		}
		else if (playerCoins < opponentCoins) {
			Camera.main.GetComponent<Animator>().SetTrigger("lose");
			scorePanel.transform.Find("ResultTxt").GetComponent<Text>().text = Lang.Str("defeat");
		}
		else {
			Camera.main.GetComponent<Animator>().SetTrigger("lose");
			scorePanel.transform.Find("ResultTxt").GetComponent<Text>().text = Lang.Str("draw");
		}
		// The result text appears after 3 s and the button after 4 s. The return to the menu then
		// happens automatically at 6 s even if the button is not pressed.
		iTween.ScaleFrom(scorePanel.transform.Find("ResultTxt").gameObject, iTween.Hash("x", 0,"y", 0,"z", 0, "easeType", "easeOutBounce", "time", 1.0f, "delay", 3.0f));
		iTween.ScaleFrom(scorePanel.transform.Find("Button").gameObject, iTween.Hash("x", 0,"y", 0,"z", 0, "easeType", "easeOutBounce", "time", 1.0f, "delay", 4.0f));
		scorePanel.SetActive(true);
		Invoke("ReturnToMenu", 6.0f);
	}

	/// <summary>
	/// Copies each card's Front sprite into the panel images and animates card 1, card 2 and the
	/// text in with delays of 0, 0.3 and 0.6 s.
	/// </summary>
	private void OnChooseACard(Card card1, Card card2)
	{
		cardFromCardPanel1 = card1;
		cardFromCardPanel2 = card2;
		Camera.main.GetComponent<BlurOptimized>().enabled = true;
		GameObject panelCard1 = chooseACardPanel.transform.Find("Card1").gameObject;
		GameObject panelCard2 = chooseACardPanel.transform.Find("Card2").gameObject;
		panelCard1.GetComponent<Image>().sprite = card1.gameObject.transform.Find("Front").GetComponent<SpriteRenderer>().sprite;
		panelCard2.GetComponent<Image>().sprite = card2.gameObject.transform.Find("Front").GetComponent<SpriteRenderer>().sprite;
		iTween.ScaleFrom(panelCard1, iTween.Hash("x", 0,"y", 0,"z", 0, "easeType", "easeOutElastic", "time", 0.8f));
		iTween.ScaleFrom(panelCard2, iTween.Hash("x", 0,"y", 0,"z", 0, "easeType", "easeOutElastic", "time", 0.8f, "delay", 0.3f));
		iTween.ScaleFrom(chooseACardPanel.transform.Find("Text").gameObject, iTween.Hash("x", 0,"y", 0,"z", 0, "easeType", "easeOutElastic", "time", 0.8f, "delay", 0.6f));
		chooseACardPanel.SetActive(true);
		if (OnChooseACardSound != null) {
			OnChooseACardSound();
		}
	}

	/// <summary>
	/// Wired to the panel buttons: 1 picks the first stored card and any other value picks the
	/// second.
	/// </summary>
	public void CardSelected(int cardId)
	{
		if (OnCardChosen != null) {
			OnCardChosen();
		}
		chooseACardPanel.SetActive(false);
		Camera.main.GetComponent<BlurOptimized>().enabled = false;
		if (cardId == 1) {
			controller.ChooseCardFromBa(cardFromCardPanel1);
		}
		else {
			controller.ChooseCardFromBa(cardFromCardPanel2);
		}
	}

	/// <summary>
	/// The message is always sent to the opponent. The animation plays here only when this client
	/// is the current player; the other client plays it through OnKoiKoiReceived.
	/// </summary>
	public void KoiKoi() {
		var msg = KoiKoiMultiplayerMessageFormatter.KoiKoiMessage();
		KoiKoiMultiplayerManager.Instance.SendMessageToParticipant(controller.opponent.ParticipantId, msg);
		if (controller.CurrentPlayer == controller.player) {
			KoiKoiAnimation();
		}
	}

	/// <summary>
	/// Shared by the local button path and by the received opponent message.
	/// </summary>
	private void KoiKoiAnimation() {
		Camera.main.GetComponent<BlurOptimized>().enabled = true;
		yakuDialog.SetActive(false);
		koikoiPanel.SetActive(true);
		iTween.ScaleFrom(koikoiPanel, iTween.Hash("x", 0, "y", 0, "z", 0, "easeType", "easeOutBounce", "time", 1.7f));
		StartCoroutine(KoikoiPanelDezoom());
		if (OnKoiKoiSound != null) {
            OnKoiKoiSound();
        }
        if (OnKoiKoiParticles != null) {
            OnKoiKoiParticles();
        }
	}

	/// <summary>
	/// After two seconds, restores UIBaseElements, which OnViewYakus can leave at scale 0. It then
	/// hides the panel, drops the blur and raises OnKoiKoi.
	/// </summary>
	private IEnumerator KoikoiPanelDezoom() {
		yield return new WaitForSeconds(2.0f);
		iTween.ScaleTo(UIBaseElements, iTween.Hash("x", 1,"y", 1,"z", 1, "time", 0.1f));
		iTween.ScaleTo(koikoiPanel, iTween.Hash("y", 0, "z", 0, "easeType", "easeOutElastic", "time", 0.1f));
		koikoiPanel.SetActive(false);
		Camera.main.GetComponent<BlurOptimized>().enabled = false;
		if (OnKoiKoi != null) {
			OnKoiKoi();
		}
	}

	/// <summary>
	/// Same flow as KoiKoi, using the stop message and StopAnimation.
	/// </summary>
	public void Stop() {
		var msg = KoiKoiMultiplayerMessageFormatter.StopMessage();
		KoiKoiMultiplayerManager.Instance.SendMessageToParticipant(controller.opponent.ParticipantId, msg);
		if (controller.CurrentPlayer == controller.player) {
			StopAnimation();
		}
	}

	private void StopAnimation() {
		Camera.main.GetComponent<BlurOptimized>().enabled = true;
		yakuDialog.SetActive(false);
		stopPanel.SetActive(true);
		// Starts at three times full size and bounces down to normal.
		iTween.ScaleFrom(stopPanel, iTween.Hash("x", 3, "y", 3, "z", 3, "easeType", "easeOutBounce", "time", 2f));
		StartCoroutine(StopPanelDezoom());
		if (OnStopSound != null) {
			OnStopSound();
		}
		if (OnStopParticles != null) {
			OnStopParticles();
		}
	}

	private IEnumerator StopPanelDezoom() {
		yield return new WaitForSeconds(2.0f);
		iTween.ScaleTo(UIBaseElements, iTween.Hash("x", 1,"y", 1,"z", 1, "time", 0.1f));
		iTween.ScaleTo(stopPanel, iTween.Hash("y", 0, "z", 0, "easeType", "easeOutElastic", "time", 0.1f));
		stopPanel.SetActive(false);
		Camera.main.GetComponent<BlurOptimized>().enabled = false;
		if (OnStop != null) {
			OnStop();
		}
	}

	/// <summary>
	/// Toggles the quit panel; a second press closes it through CloseQuitPanel so the closed event
	/// also fires.
	/// </summary>
	public void OnQuitBtnClicked() {
		if (quitPanel.activeSelf) {
			CloseQuitPanel();
		}
		else {
			quitPanel.SetActive(true);
			iTween.ScaleFrom(quitPanel, iTween.Hash("y", 0, "z",0, "easeType", "easeOutElastic", "time", 1.0f));
			if (OnQuitPanelOpened != null) {
				OnQuitPanelOpened();
			}
		}
	}

	public void CloseQuitPanel() {
		quitPanel.SetActive(false);
		if (OnQuitPanelClosed != null) {
			OnQuitPanelClosed();
		}
	}

	/// <summary>
	/// Toggles the help panel, blurring the camera while it is open.
	/// </summary>
	public void OnHelpBtnClicked() {
		if (helpPanel.activeSelf) {
			CloseHelpPanel();
		}
		else {
			Camera.main.GetComponent<BlurOptimized>().enabled = true;
			helpPanel.SetActive(true);
			if (OnHelpPanelOpened != null) {
				OnHelpPanelOpened();
			}
		}
	}

	public void CloseHelpPanel() {
		Camera.main.GetComponent<BlurOptimized>().enabled = false;
		helpPanel.SetActive(false);
		// Brings the base UI elements back to full scale over 0.5 s.
		iTween.ScaleTo(UIBaseElements, iTween.Hash("x", 1, "y", 1, "z", 1, "time", 0.5f));
		if (OnHelpPanelClosed != null) {
			OnHelpPanelClosed();
		}
	}

	/// <summary>
	/// Called from the score-panel button and by the delayed Invoke in OnEndGame.
	/// </summary>
	public void ReturnToMenu() {
		KoiKoiMultiplayerManager.Instance.LeaveGame();
		if (OnReturnToMenu != null) {
			OnReturnToMenu();
		}
	}

	/// <summary>
	/// Each pass moves each counter one unit toward its target, then waits 0.1 s. The loop ends on
	/// the first pass that finds both parsed values already equal, so that pass also plays a sound.
	/// Example: player 10 to 13, opponent 5 to 5 shows 11, 12, 13, then stops on the fourth pass
	/// after four sounds. Non-numeric text would make Convert.ToInt32 throw.
	/// </summary>
	private IEnumerator CoinsEnumerator(int playerCoins, int opponentCoins) {
		bool ok = false;
		while (ok == false) {
			int playerCoinsTxtValue = Convert.ToInt32(playerCoinsTxt.text);
			if (playerCoinsTxtValue < playerCoins) {
				playerCoinsTxt.text = "" + (playerCoinsTxtValue + 1);
			}
			else if (playerCoinsTxtValue > playerCoins) {
				playerCoinsTxt.text = "" + (playerCoinsTxtValue - 1);
			}
			int opponentCoinsTxtValue = Convert.ToInt32(opponentCoinsTxt.text);
			if (opponentCoinsTxtValue < opponentCoins) {
				opponentCoinsTxt.text = "" + (opponentCoinsTxtValue + 1);
			}
			else if (opponentCoinsTxtValue > opponentCoins) {
				opponentCoinsTxt.text = "" + (opponentCoinsTxtValue - 1);
			}
			if (playerCoinsTxtValue == playerCoins && opponentCoinsTxtValue == opponentCoins) {
				ok = true;
			}
			if (OnCoinSound != null) {
				OnCoinSound();
			}
			yield return new WaitForSeconds(0.1f);
		}
	}

	private void OnCardSelected(Player p, Card c) {
		// Only in portrait. Selecting one of the first two hand cards, or the first three when the
		// aspect is below 0.7, slides the coins panel right by twice the Ruban width. Selecting
		// any other card slides it back.
		if (Screen.height > Screen.width) {
			//We move the coins Panel
			Card c1 = p.Hand.Cards[0];
			Card c2 = null, c3 = null;
			if (p.Hand.Cards.Count > 1) c2 = p.Hand.Cards[1];
			if (Camera.main.aspect < 0.7f) {
				if (p.Hand.Cards.Count > 2) c3 = p.Hand.Cards[2];
			}
			if (!playerCoinsIsMoved) {
				if (c == c1 || (c2 != null && c == c2) || (c3 != null && c == c3)) {
					playerCoinsIsMoved = true;
					GameObject ruban = playerCoinsPanel.transform.Find("Ruban").gameObject;
					float width = ruban.GetComponent<Image>().rectTransform.rect.width * 2;
					iTween.MoveAdd(playerCoinsPanel, new Vector3(width, 0, 0), 0.3f);
				}
			}
			else if (c != c1 && c != c2 && c != c3) {
				playerCoinsIsMoved = false;
				GameObject ruban = playerCoinsPanel.transform.Find("Ruban").gameObject;
				float width = ruban.GetComponent<Image>().rectTransform.rect.width * 2;
				iTween.MoveAdd(playerCoinsPanel, new Vector3(-width, 0, 0), 0.3f);
			}
		}
	}

	private void OnCardPlayed(Player player, Card card) {
		if (Screen.height > Screen.width) {
			// Once a card is played, any shift is undone, over 0.6 s rather than 0.3 s.
			if (playerCoinsIsMoved) {
				playerCoinsIsMoved = false;
				GameObject ruban = playerCoinsPanel.transform.Find("Ruban").gameObject;
				float width = ruban.GetComponent<Image>().rectTransform.rect.width * 2;
				iTween.MoveAdd(playerCoinsPanel, new Vector3(-width, 0, 0), 0.6f);
			}
		}
	}

	private void OnPlayerIsAlone() {
		opponentLeftPanel.SetActive(true);
		// Shows the notice for three seconds before ending the game as a win.
		Invoke("VictoryByDefault", 3);
	}

	private void VictoryByDefault() {
		opponentLeftPanel.SetActive(false);
		// Coins of 100 against -1 send OnEndGame into its victory branch; the round argument is
		// not read there.
		OnEndGame(0, 100, -1);
	}

	/// <summary>
	/// Hides the yaku dialog and blur and restores the base UI so the board can be inspected.
	/// </summary>
	private void OnViewCards() {
		yakuDialog.SetActive(false);
		Camera.main.GetComponent<BlurOptimized>().enabled = false;
		UIBaseElements.transform.localScale = new Vector3(1,1,1);
	}

	/// <summary>
	/// Reopens the dialog and sets the base UI elements to scale 0, hiding them behind it.
	/// </summary>
	private void OnViewYakus() {
		yakuDialog.SetActive(true);
		Camera.main.GetComponent<BlurOptimized>().enabled = true;
		UIBaseElements.transform.localScale = new Vector3(0,0,0);
	}
		
	#endregion
	
}
