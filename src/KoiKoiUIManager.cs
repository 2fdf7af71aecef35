/*
 * Drives the on-screen side of a Koi-Koi match: it listens to static events from the game
 * controller, players, cards and view buttons, and turns each into panel, label, blur and tween
 * changes. Player choices made through the UI (koi-koi or stop, which of two table cards to take,
 * quit, help, return to menu) go back either through direct controller calls or through the
 * class's own static events. The blur on the main camera and the UIBaseElements scale are shared
 * state that several dialogs switch on and off, so each open and close path sets them explicitly.
 * Koi-koi and stop announce themselves only after a two-second animation, so listeners react once
 * the panel is gone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using UnityEngine.Analytics;

public class KoiKoiUIManager : MonoBehaviour {
	public KoiKoiController controller;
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
	public List<GameObject> cardsLevel;

	/// <summary>
	/// Text labels inside the yaku dialog, looked up once in Awake; the narutomaki label exists
	/// only when a challenge is running.
	/// </summary>
	private Text yakuDialogScore;
	private Text yakuDialogBonus;
	private Text yakuDialogNarutomakis;
	/// <summary>
	/// True while the player coins panel is shifted sideways by one ribbon width in portrait
	/// layout; it decides which direction the next shift goes.
	/// </summary>
	private bool playerCoinsIsMoved = false;

	/// <summary>
	/// Holds the two candidates between OnChooseACard and CardSelected, which picks one of them by
	/// index.
	/// </summary>
	private Card cardFromCardPanel1;
	private Card cardFromCardPanel2;

	/// <summary>
	/// Static events, so any listener can subscribe without a reference to this component; every
	/// raise below checks for null first because an event with no subscribers is null.
	/// </summary>
	public delegate void UIAction();
	public static event UIAction OnKoiKoi, OnKoiKoiSound, OnKoiKoiParticles, OnStop, OnStopSound, OnStopParticles,
	OnQuitPanelOpened, OnQuitPanelClosed, OnHelpPanelOpened, OnHelpPanelClosed, OnCoinSound, OnChooseACardSound, OnCardChosen, OnReturnToMenu;

	void Awake() {
		yakuDialogScore = yakuDialog.transform.Find("Image").Find("Points").GetComponent<Text>();
		yakuDialogBonus = yakuDialog.transform.Find("BonusTxt").GetComponent<Text>();
		if (KoiKoiController.instance.koiKoiChallenge != null) {
			// Only looked up during a challenge; OnYakuDialog reads this field only under the same
			// condition, so it stays null otherwise.
			yakuDialogNarutomakis = yakuDialog.transform.Find("Narutomakis").Find("Points").GetComponent<Text>();
		}

		playerCoinsTxt.text = controller.playerCoins.ToString();
		opponentCoinsTxt.text = controller.opponentCoins.ToString();

        Translate();
	}


	/// <summary>
	/// Every handler added here is removed in OnDisable; the events are static, so a missed removal
	/// would keep calling this instance after it is disabled or destroyed.
	/// </summary>
	void OnEnable() {
		KoiKoiController.OnGameStart += OnGameStart;
		KoiKoiController.OnRoundStart += OnRoundStart;
		KoiKoiYakuAnimationService.OnYakuDialog += OnYakuDialog;
		KoiKoiController.OnNewTurn += OnNewTurn;
		KoiKoiController.OnPlayerTurn += OnPlayerTurn;
		KoiKoiController.OnBonus += OnBonus;
		KoiKoiController.OnEndRound += OnEndRound;
		KoiKoiController.OnEndGame += OnEndGame;
		KoiKoiController.OnChooseACard += OnChooseACard;
		Player.OnCardSelected += OnCardSelected;
		Card.OnPlayed += OnCardPlayed;
		KoiKoiViewCardsBtn.OnViewCards += OnViewCards;
		KoiKoiViewCardsBtn.OnViewYakus += OnViewYakus;
	}


	void OnDisable() {
		KoiKoiController.OnGameStart -= OnGameStart;
		KoiKoiController.OnRoundStart -= OnRoundStart;
		KoiKoiYakuAnimationService.OnYakuDialog -= OnYakuDialog;
		KoiKoiController.OnNewTurn -= OnNewTurn;
		KoiKoiController.OnPlayerTurn -= OnPlayerTurn;
		KoiKoiController.OnBonus -= OnBonus;
		KoiKoiController.OnEndRound -= OnEndRound;
		KoiKoiController.OnEndGame -= OnEndGame;
		KoiKoiController.OnChooseACard -= OnChooseACard;
		Player.OnCardSelected -= OnCardSelected;
		Card.OnPlayed -= OnCardPlayed;
		KoiKoiViewCardsBtn.OnViewCards -= OnViewCards;
		KoiKoiViewCardsBtn.OnViewYakus -= OnViewYakus;
	}

    /// <summary>
    /// Fills the UI texts from the language table by walking the hierarchy by child name.
    /// Transform.Find returns null for a missing child, so a renamed child throws here.
    /// </summary>
    void Translate() 
    {
		// Your turn
		yourTurnPanel.gameObject.transform.Find("YourTurnTxt").GetComponent<Text>().text = Lang.Str("your_turn");

		// Yaku dialog
		yakuDialog.gameObject.transform.Find("Explications").GetComponent<Text>().text = Lang.Str("explications");

		// Choose a card
		chooseACardPanel.gameObject.transform.Find("Text").GetComponent<Text>().text = Lang.Str("choose_a_card");

		// Quit panel
		quitPanel.gameObject.transform.Find("ButtonYes").Find("Text").GetComponent<Text>().text = Lang.Str("yes");
		quitPanel.gameObject.transform.Find("ButtonNo").Find("Text").GetComponent<Text>().text = Lang.Str("nonono");
		quitPanel.gameObject.transform.Find("Txt").GetComponent<Text>().text = Lang.Str("leave_the_game");

        // Help panel
        helpPanel.transform.Find("RulesTitle").GetComponent<Text>().text = Lang.Str("rules");

        helpPanelContent.transform.Find("TextYaku").GetComponent<Text>().text = Lang.Str("yaku_table");

        // Each Yaku enum value needs a help-panel child with exactly the same name and a
        // DescriptionTxt child; adding an enum value means adding that child.
        foreach(Yaku y in System.Enum.GetValues(typeof(Yaku))) 
        {
            helpPanelContent.transform.Find(y.ToString()).Find("DescriptionTxt").GetComponent<Text>().text = Lang.Str("description_" + y.ToString());
        }

        helpPanelContent.transform.Find("TextCardsByPoints").GetComponent<Text>().text = Lang.Str("the_cards");

        List<string> cardTypes = new List<string>() {"Brights", "Animals", "Ribbons", "Plains"};

        foreach(string ct in cardTypes) 
        {
            helpPanelContent.transform.Find(ct).Find("NbCardsTxt").GetComponent<Text>().text = Lang.Str("nbcards_" + ct);
            // Every card type gets a count text, but only Brights, Animals and Ribbons have a
            // description text.
            if(ct != "Plains") 
            {
                helpPanelContent.transform.Find(ct).Find("DescriptionTxt").GetComponent<Text>().text = Lang.Str("description_" + ct);
            }
        }

        helpPanelContent.transform.Find("Sake").Find("SakeCardTxt").GetComponent<Text>().text = Lang.Str("sake_card");
        helpPanelContent.transform.Find("Sake").Find("SakeDescriptionTxt").GetComponent<Text>().text = Lang.Str("sake_description");

        helpPanelContent.transform.Find("TextCardsByMonths").GetComponent<Text>().text = Lang.Str("cards_by_months");

        // Same naming rule as the yaku loop: each Month value needs a child of that name holding a
        // Text child.
        foreach(Month m in System.Enum.GetValues(typeof(Month))) 
        {
            helpPanelContent.transform.Find(m.ToString()).Find("Text").GetComponent<Text>().text = Lang.Str(m.ToString());
        }
    }

	void OnGameStart(int round, int playerCoins, int opponentCoins) {
		playerCoinsTxt.text = "" + playerCoins;
		opponentCoinsTxt.text = "" + opponentCoins;
		roundTxt.text = round + "/" + controller.nbRounds;
	}

    /// <summary>
    /// The yaku score dialog may still be open from the previous round, so blur and dialog are
    /// closed before the labels are refreshed.
    /// </summary>
    void OnRoundStart(int round, int playerCoins, int opponentCoins) {
		// Close score dialog
		Camera.main.GetComponent<BlurOptimized>().enabled = false;
		yakuDialog.SetActive(false);

		roundTxt.text = round + "/" + controller.nbRounds;

		// Label priority: tutorial, then challenge game number, then the multiplayer level id,
		// then a one-based level number (LevelPlayed 0 shows "Level 1").
		if (Save.IsTutorial()) {
			levelTxt.text = Lang.Str("tutorial");
		} else {
			if (controller.koiKoiChallenge != null) {
				levelTxt.text = "Game " + controller.koiKoiChallenge.GameNumber;
			} else if (Save.LevelPlayed() == KoiKoiMultiplayerManager.MULTIPLAYER_LEVEL_ID) {
				levelTxt.text = "Online";
			} else {
				levelTxt.text = "Level " + (Save.LevelPlayed()+1);
			}
		}
	}

	/// <summary>
	/// Builds and opens the yaku score dialog, then either asks the computer player's AI to decide
	/// or shows the koi-koi and stop buttons for a human.
	/// </summary>
	void OnYakuDialog(List<YakuEntity> yakus) {
		if (KoiKoiController.instance.CurrentPlayer.isComputer) {
			yakuDialog.transform.Find("ViewCardsBtn").gameObject.SetActive(false);
		} else {
			yakuDialog.transform.Find("ViewCardsBtn").gameObject.SetActive(true);
		}

		// Bakground config
		Camera.main.GetComponent<BlurOptimized>().enabled = true;
		// Clears up to five YakuTxt slots so lines from an earlier, longer list do not linger.
		for(int i = 0 ; i < 5 ; i++) {
			Transform go = yakuDialog.transform.Find("YakuTxt" + (i+1));
			if (go != null) {
				go.GetComponent<Text>().text = "";
			}
		}

		// Lines config
		int yakuCount = 0;
		int score = 0;
		int narutomakis = 0;
		// A yaku with no matching slot (a sixth one, say) is still added to the totals, just not
		// listed.
		foreach (YakuEntity y in yakus) {
			yakuCount++;
			Transform go = yakuDialog.transform.Find("YakuTxt" + (yakuCount));
			if (go != null) {
				Text txt = go.GetComponent<Text>();
				txt.text = y.yaku.ToString() + " (" + y.points + " pts)";
			}
			score += y.points;
			narutomakis += y.Narutomakis;
		}

		// Points are summed first, then multiplied; yakus worth 5 and 1 with a multiplier of 2
		// give 12.
		score *= controller.BonusMultiplier;
		narutomakis *= controller.BonusMultiplier;
		yakuDialogScore.text = score.ToString();

		// During a challenge, a computer turn shows only the narutomaki box, filled with the
		// negated score and moved to one side; a human turn shows both boxes side by side.
		if (KoiKoiController.instance.koiKoiChallenge != null) {
			if (KoiKoiController.instance.CurrentPlayer.isComputer) {
				yakuDialogNarutomakis.text = "-" + score;
				yakuDialogScore.transform.parent.gameObject.SetActive(false);
				yakuDialogNarutomakis.transform.parent.localPosition = new Vector3(35,-79,0);
			} else {
				yakuDialogNarutomakis.text = "+" + narutomakis;
				yakuDialogScore.transform.parent.gameObject.SetActive(true);
				yakuDialogNarutomakis.transform.parent.localPosition = new Vector3(-35,-79,0);
			}
		}

		// Open dialog
		yakuDialog.SetActive(true);

		// Give controller the way the player play
		if (controller.CurrentPlayer.isComputer) {
			yakuDialog.transform.Find("KoiKoiBtn").gameObject.SetActive(false);
			yakuDialog.transform.Find("StopBtn").gameObject.SetActive(false);
			// The computer's decision receives the already multiplied score.
			controller.CurrentPlayer.GetComponent<KoiKoiIA>().KoiKoiOrStop(controller, score);
		} else {
			yakuDialog.transform.Find("KoiKoiBtn").gameObject.SetActive(true);
			// Koi-koi stays visible but is disabled when the human has no cards left in hand; stop
			// is always offered.
			if (controller.CurrentPlayer.Hand.Cards.Count > 0) {
				yakuDialog.transform.Find("KoiKoiBtn").gameObject.GetComponent<Button>().interactable = true;
			} else {
				yakuDialog.transform.Find("KoiKoiBtn").gameObject.GetComponent<Button>().interactable = false;
			}
			yakuDialog.transform.Find("StopBtn").gameObject.SetActive(true);
		}
	}

	void OnNewTurn() {
		yakuTxt.text = "";
	}

	void OnPlayerTurn() {
		// Show "your turn" panel
		yourTurnPanel.SetActive(true);
		iTween.ScaleFrom(yourTurnPanel, iTween.Hash("y", 0, "z", 0, "easeType", "easeOutElastic", "time", 2f));
		StartCoroutine(YourTurnDezoom());
	}

	/// <summary>
	/// Hides the "your turn" banner two seconds after OnPlayerTurn shows it, which matches the
	/// length of the scale-in tween.
	/// </summary>
	IEnumerator YourTurnDezoom() {
		yield return new WaitForSeconds(2);
		iTween.ScaleTo(yourTurnPanel, iTween.Hash("y", 0, "z", 0, "easeType", "easeOutElastic", "time", 0.6f));
		yourTurnPanel.SetActive(false);
	}

	/// <summary>
	/// A bonus closes the yaku dialog and writes the multiplier both to the board label and to the
	/// dialog label, so the next dialog already shows it.
	/// </summary>
	void OnBonus(int bonus) {
		yakuDialog.SetActive(false);
		bonusTxt.text = "Bonus x"+bonus;
		yakuDialogBonus.text = "Bonus x"+bonus;
		iTween.PunchScale(bonusTxt.gameObject, iTween.Hash("x", 2, "y", 2, "z", 2, "easeType", "easeOutElastic", "time", 2f));
	}

	/// <summary>
	/// Coin labels are not set directly; CoinsEnumerator counts them toward the new totals one step
	/// at a time.
	/// </summary>
	void OnEndRound(int round, int playerCoins, int opponentCoins) {
		roundTxt.text = round + "/" + controller.nbRounds;

		// Coins executor
		StartCoroutine(CoinsEnumerator(playerCoins, opponentCoins));
	}

	/// <summary>
	/// Shows the final score panel: the outcome decides the camera animator trigger, the analytics
	/// event, the result text and how the level card image appears.
	/// </summary>
	void OnEndGame(int round, int playerCoins, int opponentCoins) {
        if(Debug.isDebugBuild) Debug.Log("UI OnEndGame");

		Camera.main.GetComponent<BlurOptimized>().enabled = false;

		// Indexes cardsLevel by LevelPlayed, so the level played must be a valid index in that
		// list.
		scorePanel.transform.Find("CardImg").GetComponent<Image>().sprite = cardsLevel[Save.LevelPlayed()].gameObject.transform.Find("Front").GetComponent<SpriteRenderer>().sprite;

		if (playerCoins > opponentCoins) {
			string eventName = "Victory";
			var analyticDictionnary = new Dictionary<string, object> {
				{ "level", Save.LevelPlayed() }
			};
			Analytics.CustomEvent(eventName, analyticDictionnary);

			// Level 47 uses its own camera trigger; every other victory uses "win".
			if (Save.LevelPlayed() == 47) {
                Camera.main.GetComponent<Animator>().SetTrigger("final_win");
			} else {
				Camera.main.GetComponent<Animator>().SetTrigger("win");
			}
			scorePanel.transform.Find("ResultTxt").GetComponent<Text>().text = Lang.Str("victory");

			// Victory [#]/[#] - Face cards image of currentlevellayed
			iTween.ScaleFrom(scorePanel.transform.Find("CardImg").gameObject, iTween.Hash("x", 0, "y", 0, "z", 0, "easeType", "easeOutBounce", "time", 1f, "delay", 3.5f));

			int currentLevel = Save.CurrentLevel();
			int levelPlayed = Save.LevelPlayed();
			// Progress is only saved, and a new card only revealed, when replaying nothing older:
			// winning an already passed level changes no save data.
			if (levelPlayed == currentLevel) { // We play current level
				// The next card is shown only if the list has an entry at LevelPlayed+1; with 10
				// entries, winning level 8 reveals entry 9, winning level 9 reveals nothing.
				if (cardsLevel.Count > Save.LevelPlayed() + 1) {
                    EventsHelper.LevelCompleted(Convert.ToUInt32(Save.LevelPlayed() + 1));
					StartCoroutine(NewLevelCoroutine());
				} else if (Save.LevelPlayed() == 47) { // We win the final game
					scorePanel.transform.Find("ResultTxt").GetComponent<Text>().text = Lang.Str("congratulations");
				}

				// The tutorial unlocks nothing.
				if (!Save.IsTutorial()) {
					// Save new Current Level in memory
					Save.SaveCurrentLevel(currentLevel + 1);
				}
			}
		} else if (playerCoins < opponentCoins) {
			string eventName = "Defeat";
			var analyticDictionnary = new Dictionary<string, object> {
				{ "level", Save.LevelPlayed() }
			};
            Analytics.CustomEvent(eventName, analyticDictionnary);

			Camera.main.GetComponent<Animator>().SetTrigger("lose");
			scorePanel.transform.Find("ResultTxt").GetComponent<Text>().text = Lang.Str("defeat");

			// Hide face card image of level played
			scorePanel.transform.Find("CardImg").gameObject.SetActive(false);
		} else {
			string eventName = "Draw";
			var analyticDictionnary = new Dictionary<string, object> {
				{ "level", Save.LevelPlayed() }
			};
			Analytics.CustomEvent(eventName, analyticDictionnary);

			Camera.main.GetComponent<Animator>().SetTrigger("lose");
			scorePanel.transform.Find("ResultTxt").GetComponent<Text>().text = Lang.Str("draw");

			// Face card image of level played
			iTween.ScaleFrom(scorePanel.transform.Find("CardImg").gameObject, iTween.Hash("x", 0, "y", 0, "z", 0, "time", 1f, "delay", 2.5f, "easeType", "easeOutBounce"));
		}
		// Staggered delays: on victory the result text appears at 3 s, the level card at 3.5 s and
		// the button at 4 s.
		iTween.ScaleFrom(scorePanel.transform.Find("ResultTxt").gameObject, iTween.Hash("x", 0, "y", 0, "z", 0, "easeType", "easeOutBounce", "time", 1f, "delay", 3f));
		iTween.ScaleFrom(scorePanel.transform.Find("Button").gameObject, iTween.Hash("x", 0, "y", 0, "z", 0, "easeType", "easeOutBounce", "time", 1f, "delay", 4f));

		scorePanel.SetActive(true);
	}

	/// <summary>
	/// Waits four seconds, so the next level's card appears together with the score panel's button.
	/// </summary>
	IEnumerator NewLevelCoroutine() {
		// Victory [#]/[#] - Face cards next img new level of currentlevellayed
		yield return new WaitForSeconds(4);
	
		Image img = scorePanel.transform.Find("CardImgNew").gameObject.GetComponent<Image>();
		iTween.ScaleFrom(scorePanel.transform.Find("CardImgNew").gameObject, iTween.Hash("x", 3, "y", 3, "z", 3, "easeType", "easeOutBounce", "time", 1f));
		img.enabled = true;
		img.sprite = cardsLevel[Save.LevelPlayed()+1].gameObject.transform.Find("Front").GetComponent<SpriteRenderer>().sprite;
	}

	/// <summary>
	/// Shows the two cards the player must choose between, copying their front sprites into the
	/// panel images, with staggered scale-ins of 0, 0.3 and 0.6 seconds.
	/// </summary>
	void OnChooseACard(Card card1, Card card2) {
		cardFromCardPanel1 = card1;
		cardFromCardPanel2 = card2;
		Camera.main.GetComponent<BlurOptimized>().enabled = true;

		GameObject goCard1 = chooseACardPanel.transform.Find("Card1").gameObject;
		GameObject goCard2 = chooseACardPanel.transform.Find("Card2").gameObject;

		goCard1.GetComponent<Image>().sprite = card1.gameObject.transform.Find("Front").GetComponent<SpriteRenderer>().sprite;
		goCard2.GetComponent<Image>().sprite = card2.gameObject.transform.Find("Front").GetComponent<SpriteRenderer>().sprite;

		iTween.ScaleFrom(goCard1, iTween.Hash("x", 0, "y", 0, "z", 0, "easeType", "easeOutElastic", "time", 0.8f));
		iTween.ScaleFrom(goCard2, iTween.Hash("x", 0, "y", 0, "z", 0, "easeType", "easeOutElastic", "time", 0.8f, "delay", 0.3f));
		iTween.ScaleFrom(chooseACardPanel.transform.Find("Text").gameObject, iTween.Hash("x", 0, "y", 0, "z", 0, "easeType", "easeOutElastic", "time", 0.8f, "delay", 0.6f));

		chooseACardPanel.SetActive(true);

		if (OnChooseACardSound != null)
			OnChooseACardSound();
	}

	/// <summary>
	/// Any cardId other than 1 selects the second card; the panel and blur close before the
	/// controller is told.
	/// </summary>
	public void CardSelected(int cardId) {
		if (OnCardChosen != null)
			OnCardChosen();

		chooseACardPanel.SetActive(false);
		Camera.main.GetComponent<BlurOptimized>().enabled = false;

		if (cardId == 1) {
			controller.ChooseCardFromBa(cardFromCardPanel1);
		} else {
			controller.ChooseCardFromBa(cardFromCardPanel2);
		}
	}

	/// <summary>
	/// Sound and particle listeners fire at once, while OnKoiKoi fires only from KoikoiPanelDezoom
	/// two seconds later.
	/// </summary>
	public void KoiKoi() {
		Camera.main.GetComponent<BlurOptimized>().enabled = true;
		yakuDialog.SetActive(false);
		koikoiPanel.SetActive(true);
		iTween.ScaleFrom(koikoiPanel, iTween.Hash("x", 0, "y", 0, "z", 0, "easeType", "easeOutBounce", "time", 1.7f));
		StartCoroutine(KoikoiPanelDezoom());

		if (OnKoiKoiSound != null)
			OnKoiKoiSound();

		if (OnKoiKoiParticles != null)
			OnKoiKoiParticles();
	}

	/// <summary>
	/// Restores UIBaseElements to full scale (OnViewYakus may have set it to zero), hides the panel
	/// and blur, and only then raises OnKoiKoi.
	/// </summary>
	IEnumerator KoikoiPanelDezoom() {
		yield return new WaitForSeconds(2);

		iTween.ScaleTo(UIBaseElements, iTween.Hash(
			"x", 1,
			"y", 1,
			"z", 1,
			"time", 0.1f
		));
		iTween.ScaleTo(koikoiPanel, iTween.Hash("y", 0, "z", 0, "easeType", "easeOutElastic", "time", 0.1f));
		koikoiPanel.SetActive(false);
		Camera.main.GetComponent<BlurOptimized>().enabled = false;

		if (OnKoiKoi != null)
			OnKoiKoi();
	}

	/// <summary>
	/// Same sequence as KoiKoi, with the stop panel and events; OnStop is delayed by
	/// StopPanelDezoom.
	/// </summary>
	public void Stop() {
		Camera.main.GetComponent<BlurOptimized>().enabled = true;
		yakuDialog.SetActive(false);
		stopPanel.SetActive(true);
		iTween.ScaleFrom(stopPanel, iTween.Hash("x", 3, "y", 3, "z", 3, "easeType", "easeOutBounce", "time", 2f));
		StartCoroutine(StopPanelDezoom());

		if (OnStopSound != null)
			OnStopSound();

		if (OnStopParticles != null)
			OnStopParticles();
	}

	/// <summary>
	/// Mirrors KoikoiPanelDezoom: restore base UI scale, hide panel and blur, then raise OnStop.
	/// </summary>
	IEnumerator StopPanelDezoom() {
		yield return new WaitForSeconds(2);

		iTween.ScaleTo(UIBaseElements, iTween.Hash(
			"x", 1,
			"y", 1,
			"z", 1,
			"time", 0.1f
		));
		iTween.ScaleTo(stopPanel, iTween.Hash("y", 0, "z", 0, "easeType", "easeOutElastic", "time", 0.1f));
		stopPanel.SetActive(false);
		Camera.main.GetComponent<BlurOptimized>().enabled = false;

		if (OnStop != null)
			OnStop();
	}

	/// <summary>
	/// Acts as a toggle: a second click closes the open panel through CloseQuitPanel so the closed
	/// event still fires.
	/// </summary>
	public void OnQuitBtnClicked() {
		if (quitPanel.activeSelf) {
			CloseQuitPanel();
		} else {
			quitPanel.SetActive(true);
			iTween.ScaleFrom(quitPanel, iTween.Hash("y", 0, "z", 0, "easeType", "easeOutElastic", "time", 1f));
		
			if (OnQuitPanelOpened != null)
				OnQuitPanelOpened();
		}
	}

	public void CloseQuitPanel() {
		quitPanel.SetActive(false);

		if (OnQuitPanelClosed != null)
			OnQuitPanelClosed();
	}

	/// <summary>
	/// Toggle like the quit button; opening the help panel also turns on the blur, closing turns it
	/// off.
	/// </summary>
	public void OnHelpBtnClicked() {
		if (helpPanel.activeSelf) {
			CloseHelpPanel();
		} else {
			Camera.main.GetComponent<BlurOptimized>().enabled = true;
			helpPanel.SetActive(true);
			
			if (OnHelpPanelOpened != null)
				OnHelpPanelOpened();
		}
	}

	public void CloseHelpPanel() {
		Camera.main.GetComponent<BlurOptimized>().enabled = false;
		helpPanel.SetActive(false);
		// Brings the base UI back to full scale over half a second when help closes.
		iTween.ScaleTo(UIBaseElements, iTween.Hash(
			"x", 1,
			"y", 1,
			"z", 1,
			"time", 0.5f
		));

		if (OnHelpPanelClosed != null)
			OnHelpPanelClosed();
	}

	/// <summary>
	/// OnReturnToMenu is raised before anything is saved or the scene changes.
	/// </summary>
	public void ReturnToMenu() {
		if (OnReturnToMenu != null)
			OnReturnToMenu();

		// A normal game saves status "play"; a challenge saves "home" and shows an ad when it
		// holds narutomakis; a tutorial outside a challenge saves no status.
		if (!Save.IsTutorial() && controller.koiKoiChallenge == null) {
			Save.SaveStatus("play");
		} else if (controller.koiKoiChallenge != null) {
			Save.SaveStatus("home");
			if (controller.koiKoiChallenge.Narutomakis > 0) {
				KoiKoiChallengeAds.ShowSimpleAd();
			}
		}

		UnityEngine.SceneManagement.SceneManager.LoadScene("Home");
	}

	/// <summary>
	/// Moves each coin label one unit per 0.1 s toward its target, reading the current value back
	/// from the label text, and plays a coin sound on every tick.
	/// </summary>
	IEnumerator CoinsEnumerator(int playerCoins, int opponentCoins) {
		bool ok = false;
		while(!ok) {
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

			// The check uses the values read before this tick's step, so the loop runs one more
			// tick after both labels reach their targets: from 10 to 12 it ticks at 10, 11 and 12,
			// three sounds in all.
			if (playerCoinsTxtValue == playerCoins && opponentCoinsTxtValue == opponentCoins) {
				ok = true;
			}

			if (OnCoinSound != null)
				OnCoinSound();

			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// In portrait only, shifts the player coins panel right by the ribbon width while the selected
	/// card is one of the first hand cards, and back left once the selection moves elsewhere.
	/// </summary>
	void OnCardSelected(Player p, Card c) {
		if (Screen.height > Screen.width) {
			Card card1 = p.Hand.Cards[0];
			Card card2 = null;
			Card card3 = null;

			if (p.Hand.Cards.Count > 1) {
				card2 = p.Hand.Cards[1];
			}

			// The third hand card counts only on screens narrower than a 0.7 aspect ratio and when
			// the hand holds more than two cards.
			if (Camera.main.aspect < 0.7f && p.Hand.Cards.Count > 2) {
				card3 = p.Hand.Cards[2];
			}

			// The flag keeps shifts paired: a second selection among the first cards does not move
			// the panel again.
			if (!playerCoinsIsMoved) {
				if (c == card1 || (card2 != null && c == card2) || (card3 != null && c == card3)) {
					playerCoinsIsMoved = true;

					GameObject go = playerCoinsPanel.transform.Find("Ruban").gameObject;
					float width = go.GetComponent<Image>().rectTransform.rect.width;

					iTween.MoveAdd(playerCoinsPanel, new Vector3(width,0,0), 0.3f);
				}
			} else {
				if (c != card1 && c != card2 && c != card3) {
					playerCoinsIsMoved = false;

					GameObject go = playerCoinsPanel.transform.Find("Ruban").gameObject;
					float width = go.GetComponent<Image>().rectTransform.rect.width;

					iTween.MoveAdd(playerCoinsPanel, new Vector3(-width,0,0), 0.3f);
				}
			}
		}
	}

	/// <summary>
	/// Playing a card always returns a shifted panel, more slowly (0.6 s) than a selection change.
	/// </summary>
	void OnCardPlayed(Player player, Card card) {
		if (Screen.height > Screen.width && playerCoinsIsMoved) {
			playerCoinsIsMoved = false;

			GameObject go = playerCoinsPanel.transform.Find("Ruban").gameObject;
			float width = go.GetComponent<Image>().rectTransform.rect.width;

			iTween.MoveAdd(playerCoinsPanel, new Vector3(-width,0,0), 0.6f);
		}
	}

	/// <summary>
	/// Hides the yaku dialog to show the board; the base UI scale is set directly so it is visible
	/// at once.
	/// </summary>
	void OnViewCards() {
		yakuDialog.SetActive(false);
		Camera.main.GetComponent<BlurOptimized>().enabled = false;
		UIBaseElements.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Reverses OnViewCards: dialog and blur back on, base UI hidden by scaling it to zero.
	/// </summary>
	void OnViewYakus() {
		yakuDialog.SetActive(true);
		Camera.main.GetComponent<BlurOptimized>().enabled = true;
		UIBaseElements.transform.localScale = Vector3.zero;
	}
}
