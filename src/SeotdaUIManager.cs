/*
 * Drives the screen side of a Seotda round. While enabled it listens to SeotdaController and
 * SeotdaPlayer events and updates labels, panels and coin animations. It raises its own static
 * events when the help, quit, combinations, action or return buttons are used. Coin objects start
 * at a player's UI, are reparented under the pot's Coins child, and are split between winners by
 * OnGains. They are destroyed at the next round start. Later siblings draw over earlier ones, so
 * many handlers move panels to the end of the sibling list to keep them on top.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class SeotdaUIManager : MonoBehaviour {

	public delegate void SeotdaUIAction();

	/// <summary>
	/// Each event is raised only after a null check, since an event with no subscribers is null.
	/// </summary>
	public static event SeotdaUIAction OnHelpPanelOpened;
	public static event SeotdaUIAction OnHelpPanelClosed;
	public static event SeotdaUIAction OnQuitPanelOpened;
	public static event SeotdaUIAction OnQuitPanelClosed;
	public static event SeotdaUIAction OnCombinationsPanel;
	public static event SeotdaUIAction OnReturnToMenu;
	public static event SeotdaUIAction OnButtonClick;

	/// <summary>
	/// Chosen by amount: coinPrefab for 1–10, coins3Prefab for 11–50, coins5Prefab for 51–100, and
	/// one of the three coins10 prefabs above 100.
	/// </summary>
	public GameObject coinPrefab;
	public GameObject coins3Prefab;
	public GameObject coins5Prefab;
	public GameObject coins10Prefab;
	public GameObject coins10Prefab2;
	public GameObject coins10Prefab3;
	/// <summary>
	/// Its CoinsTxt child shows the pot total and its Coins child holds the coin objects placed in
	/// the pot.
	/// </summary>
	public GameObject pot;
	public GameObject actionPanel;
	public GameObject combinationsPanel;
	public GameObject combinationsBtn;
	public GameObject endMessageTxt;
	public GameObject returnBtn;
	public GameObject quitPanel;
	public GameObject helpPanel;
	public GameObject helpPanelContent;
	public GameObject messagePanel;
	public GameObject bonusPanel;

	/// <summary>
	/// Children are found by name, so a renamed child makes Find return null and the chained call
	/// throws.
	/// </summary>
	void Start() {
		quitPanel.gameObject.transform.Find("ButtonYes").Find("Text").GetComponent<Text>().text = Lang.Str("yes");
		quitPanel.gameObject.transform.Find("ButtonNo").Find("Text").GetComponent<Text>().text = Lang.Str("nonono");
		quitPanel.gameObject.transform.Find("Txt").GetComponent<Text>().text = Lang.Str("leave_the_game");
		helpPanelContent.transform.Find("SutdaRules").GetComponent<Text>().text = Lang.Str("sutda_rules");
		helpPanelContent.transform.Find("RulesTxt").GetComponent<Text>().text = Lang.Str("sutda_rules_text");
		combinationsBtn.transform.Find("Text").GetComponent<Text>().text = Lang.Str("combinations");
		combinationsPanel.transform.Find("Button").Find("Text").GetComponent<Text>().text = Lang.Str("combinations");
		actionPanel.transform.Find("FollowBtn").Find("Text").GetComponent<Text>().text = Lang.Str("follow_btn");
		actionPanel.transform.Find("GiveUpBtn").Find("Text").GetComponent<Text>().text = Lang.Str("giveup_btn");
		actionPanel.transform.Find("OutbidBtn").Find("Text").GetComponent<Text>().text = Lang.Str("outbid_btn");
	}

	/// <summary>
	/// Each subscription is removed in OnDisable; without that, the static events would keep
	/// calling a disabled or destroyed manager.
	/// </summary>
	void OnEnable() {
		SeotdaController.OnRoundStart += OnRoundStart;
		SeotdaController.OnPotChange += OnPotChange;
		SeotdaController.OnVictory += OnVictory;
		SeotdaController.OnDefeat += OnDefeat;
		SeotdaController.OnNextPlayer += OnNextPlayer;
		SeotdaController.OnGameMessage += OnGameMessage;
		SeotdaController.OnGains += OnGains;
		SeotdaController.OnBonusPanel += OnBonusPanel;
		SeotdaPlayer.OnChooseAnAction += OnChooseAnAction;
		SeotdaPlayer.OnSecondCardRevealed += OnSecondCardRevealed;
		SeotdaPlayer.OnPlayerPutCoinsInPot += OnPlayerPutCoinsInPot;
		SeotdaPlayer.OnPlayerGiveCoins += OnPlayerGiveCoins;
	}

	void OnDisable() {
		SeotdaController.OnRoundStart -= OnRoundStart;
		SeotdaController.OnPotChange -= OnPotChange;
		SeotdaController.OnVictory -= OnVictory;
		SeotdaController.OnDefeat -= OnDefeat;
		SeotdaController.OnNextPlayer -= OnNextPlayer;
		SeotdaController.OnGameMessage -= OnGameMessage;
		SeotdaController.OnGains -= OnGains;
		SeotdaController.OnBonusPanel -= OnBonusPanel;
		SeotdaPlayer.OnChooseAnAction -= OnChooseAnAction;
		SeotdaPlayer.OnSecondCardRevealed -= OnSecondCardRevealed;
		SeotdaPlayer.OnPlayerPutCoinsInPot -= OnPlayerPutCoinsInPot;
		SeotdaPlayer.OnPlayerGiveCoins -= OnPlayerGiveCoins;
	}

	/// <summary>
	/// Destroys the previous round's pot coins and turns every Text child of the combinations panel
	/// back to white, undoing the green set by OnSecondCardRevealed.
	/// </summary>
	void OnRoundStart() {
		ClearCoins();
		foreach(Transform child in combinationsPanel.transform) {
			Text text = child.gameObject.GetComponent<Text>();
			if(text != null) {
				text.color = new Color(1, 1, 1);
			}
		}
	}

	void OnPotChange(int value) {
		pot.transform.Find("CoinsTxt").GetComponent<Text>().text = value.ToString();
	}

	/// <summary>
	/// Destroy takes effect at the end of the frame, so enumerating the children while destroying
	/// them does not skip any.
	/// </summary>
	void ClearCoins() {
		foreach(Transform child in pot.transform.Find("Coins")) {
			Destroy(child.gameObject);
		}
	}

	void OnVictory() {
		returnBtn.SetActive(true);
		returnBtn.transform.SetAsLastSibling();
		endMessageTxt.GetComponent<Text>().text = "You win!";
		endMessageTxt.SetActive(true);
		endMessageTxt.transform.SetAsLastSibling();
	}

	void OnDefeat() {
		returnBtn.SetActive(true);
		returnBtn.transform.SetAsLastSibling();
		endMessageTxt.GetComponent<Text>().text = "You lose!";
		endMessageTxt.SetActive(true);
		endMessageTxt.transform.SetAsLastSibling();
	}

	/// <summary>
	/// Sends the pot to the back, then moves the combinations, message, help and quit panels last
	/// in that order, leaving quit topmost.
	/// </summary>
	void OnNextPlayer() {
		pot.transform.SetAsFirstSibling();
		combinationsPanel.transform.SetAsLastSibling();
		messagePanel.transform.SetAsLastSibling();
		helpPanel.transform.SetAsLastSibling();
		quitPanel.transform.SetAsLastSibling();
	}

	void OnGameMessage(string message) {
		messagePanel.transform.Find("Text").GetComponent<Text>().text = message;
		messagePanel.SetActive(true);
		messagePanel.transform.SetAsLastSibling();
		StartCoroutine(HideMessagePanelCoroutine());
	}

	IEnumerator HideMessagePanelCoroutine() {
		yield return new WaitForSeconds(1.5f);
		messagePanel.SetActive(false);
	}

	/// <summary>
	/// Splits coin objects by count, not value. qty uses integer division, so 7 coins and 2 winners
	/// give coins 0–2 to the first winner and 3–5 to the second. Coin 6 stays in the pot until
	/// ClearCoins. Each coin tweens to the winner's UI local position, applied in the Coins
	/// container's local space.
	/// </summary>
	void OnGains(List<SeotdaPlayer> winners) {
		Transform coins = pot.transform.Find("Coins");
		int qty = coins.childCount / winners.Count;
		int start = 0;
		foreach(SeotdaPlayer p in winners) {
			Vector3 pos = p.playerUI.transform.localPosition;
			for(int i = 0; i < qty; i ++) {
				GameObject c = coins.GetChild(start + i).gameObject;
				iTween.MoveTo(c, iTween.Hash("x", pos.x, "y", pos.y, "z", pos.z,"isLocal",true, "time", 0.5f));
			}
			start += qty;
		}
	}

	/// <summary>
	/// Copies the winner's two card sprites and shows the multiplier as "x" plus bonus. Cards and
	/// multiplier grow from zero height and depth, the multiplier 0.4 seconds later.
	/// BonusPanelDezoom hides the panel after 5 seconds.
	/// </summary>
	void OnBonusPanel(SeotdaPlayer winner, int bonus, int coins) {
		bonusPanel.transform.Find("Card1").GetComponent<Image>().sprite = winner.playerUI.transform.Find("Card1").GetComponent<Image>().sprite;
		bonusPanel.transform.Find("Card2").GetComponent<Image>().sprite = winner.playerUI.transform.Find("Card2").GetComponent<Image>().sprite;
		bonusPanel.transform.Find("BonusValueTxt").GetComponent<Text>().text = "x" + bonus;
		bonusPanel.transform.Find("BonusCoinsTxt").GetComponent<Text>().text = Lang.Str("defeated_players_still_in_game_must_give") + " " + coins + " " + Lang.Str("coins") + " " + Lang.Str("to_the_winner") + ".";
		bonusPanel.SetActive(true);
		bonusPanel.transform.SetAsLastSibling();
		iTween.ScaleFrom(bonusPanel.transform.Find("Card1").gameObject,iTween.Hash("y",0,"z",0,"easeType","easeOutElastic","time",1.0f));
		iTween.ScaleFrom(bonusPanel.transform.Find("Card2").gameObject,iTween.Hash("y",0,"z",0,"easeType","easeOutElastic","time",1.0f));
		iTween.ScaleFrom(bonusPanel.transform.Find("BonusValueTxt").gameObject,iTween.Hash("y",0,"z",0,"easeType","easeOutElastic","time",1.0f, "delay",0.4f));
		StartCoroutine(BonusPanelDezoom());
	}

	IEnumerator BonusPanelDezoom() {
		yield return new WaitForSeconds(5);
		bonusPanel.SetActive(false);
	}

	/// <summary>
	/// Labels Follow and Outbid with the amount to add, capped at the player's coins. Example:
	/// bestBid 20, Bid 5, Coins 30 shows 15 for follow. Outbid would cost 40 − 5 = 35, which is not
	/// below 30, so it shows 30. CanOutbid decides separately whether Outbid is clickable.
	/// </summary>
	void OnChooseAnAction(SeotdaPlayer player, int bestBid) {
		int followValue = bestBid - player.Bid;
		if(player.Coins > followValue) {
			actionPanel.transform.Find("FollowBtn").Find("Text").GetComponent<Text>().text = Lang.Str("follow_btn") + " (" + Lang.Str("add") + " " + followValue + " " + Lang.Str("coins") + ")";
		} else {
			actionPanel.transform.Find("FollowBtn").Find("Text").GetComponent<Text>().text = Lang.Str("follow_btn") + " (" + Lang.Str("add") + " " + player.Coins + " " + Lang.Str("coins") + ")";
		}
		int outbidValue = bestBid*2 - player.Bid;
		if(player.Coins > outbidValue) {
			actionPanel.transform.Find("OutbidBtn").Find("Text").GetComponent<Text>().text = Lang.Str("outbid_btn") + " (" + Lang.Str("add") + " " + outbidValue + " " + Lang.Str("coins") + ")";
		} else {
			actionPanel.transform.Find("OutbidBtn").Find("Text").GetComponent<Text>().text = Lang.Str("outbid_btn") + " (" + Lang.Str("add") + " " + player.Coins + " " + Lang.Str("coins") + ")";
		}
		actionPanel.transform.Find("OutbidBtn").GetComponent<Button>().interactable = player.CanOutbid(bestBid);
		actionPanel.SetActive(true);
		actionPanel.transform.SetAsLastSibling();
	}

	/// <summary>
	/// Each action raises OnButtonClick, hides the action panel, then passes the choice to the
	/// player.
	/// </summary>
	public void GiveUp(SeotdaPlayer player) {
		if(OnButtonClick != null) { OnButtonClick(); }
		actionPanel.SetActive(false);
		player.GiveUp();
	}

	public void Follow(SeotdaPlayer player) {
		if(OnButtonClick != null) { OnButtonClick(); }
		actionPanel.SetActive(false);
		player.Follow();
	}

	public void Outbid(SeotdaPlayer player) {
		if(OnButtonClick != null) { OnButtonClick(); }
		actionPanel.SetActive(false);
		player.Outbid();
	}

	/// <summary>
	/// Values of 10 and above pick the child named "Text (value/10)", so 37 highlights "Text (3)";
	/// anything below 10 uses "Text (0)".
	/// </summary>
	void OnSecondCardRevealed(SeotdaPlayer player) {
		int combinationValue = player.Combination();
		if(combinationValue >= 10) {
			combinationsPanel.transform.Find("Text (" + combinationValue/10 + ")").GetComponent<Text>().color = new Color(0, 1, 0);
		} else {
			combinationsPanel.transform.Find("Text (0)").GetComponent<Text>().color = new Color(0, 1, 0);
		}
	}

	/// <summary>
	/// The pot goes to the back even when value is zero or negative and nothing else happens.
	/// </summary>
	void OnPlayerPutCoinsInPot(SeotdaPlayer player, int value) {
		pot.transform.SetAsFirstSibling();
		GameObject newCoins = null;
		if(value <= 0) { return; }
		if(value < 11) {
			newCoins = Instantiate(coinPrefab);
		} else if(value < 51) {
			newCoins = Instantiate(coins3Prefab);
		} else if(value < 101) {
			newCoins = Instantiate(coins5Prefab);
		} else { 
			// Integer Random.Range excludes its upper bound, giving 0–3. Case 3 falls to default,
			// so coins10Prefab has two chances in four.
			switch(Random.Range(0, 4)) {
			case 0:	newCoins = Instantiate(coins10Prefab);
				break;
			case 1: newCoins = Instantiate(coins10Prefab2);
				break;
			case 2: newCoins = Instantiate(coins10Prefab3);
				break;
			default: newCoins = Instantiate(coins10Prefab);
				break;
			}
		}
		// Zeroing the local transform under the player UI puts the coins on the player. SetParent
		// keeps world position by default, so the tween runs from the player to a random pot spot,
		// x −67 to 33 and y −25 to 25.
		newCoins.transform.SetParent(player.playerUI.transform);
		newCoins.transform.localRotation = Quaternion.identity;
		newCoins.transform.localScale = new Vector3(1, 1, 1);
		newCoins.transform.localPosition = new Vector3(0, 0, 0);
		newCoins.transform.SetParent(pot.transform.Find("Coins"));
		iTween.MoveTo(newCoins, iTween.Hash("x", Random.Range(-67.0f, 33.0f), "y", Random.Range(-25.0f, 25.0f), "z", 0,"isLocal",true, "time", 0.5f));
	}

	/// <summary>
	/// Hide and show swap the panel and its button so only one is visible.
	/// </summary>
	public void HideCombinationsClicked() {
		if(OnCombinationsPanel != null) { OnCombinationsPanel(); }
		combinationsPanel.SetActive(false);
		combinationsBtn.SetActive(true);
	}

	public void ShowCombinationsClicked() {
		if(OnCombinationsPanel != null) { OnCombinationsPanel(); }
		combinationsPanel.transform.SetAsLastSibling();
		combinationsPanel.SetActive(true);
		combinationsBtn.SetActive(false);
	}

	/// <summary>
	/// Brings the panel to the front before toggling. Opening pops it in with an elastic scale and
	/// raises OnQuitPanelOpened after activation.
	/// </summary>
	public void OnQuitBtnClicked() {
		quitPanel.transform.SetAsLastSibling();
		if(quitPanel.activeSelf) {
			CloseQuitPanel();
		} else {
			quitPanel.SetActive(true);
			iTween.ScaleFrom(quitPanel,iTween.Hash("y",0,"z",0,"easeType","easeOutElastic","time",1.0f));
			if(OnQuitPanelOpened != null) { OnQuitPanelOpened(); }
		}
	}

	public void CloseQuitPanel() {
		quitPanel.SetActive(false);
		if(OnQuitPanelClosed != null) { OnQuitPanelClosed(); }
	}

	public void ReturnToMenu() {
		if(OnReturnToMenu != null) { OnReturnToMenu(); }
		SceneManager.LoadScene("Home");
	}

	/// <summary>
	/// Unlike the quit panel, OnHelpPanelOpened is raised before activation.
	/// </summary>
	public void OnHelpBtnClicked() {
		helpPanel.transform.SetAsLastSibling();
		if(helpPanel.activeSelf) {
			CloseHelpPanel();
		} else {
			if(OnHelpPanelOpened != null) { OnHelpPanelOpened(); }
			helpPanel.SetActive(true);
			iTween.ScaleFrom(helpPanel,iTween.Hash("y",0,"z",0,"easeType","easeOutElastic","time",1.0f));
		}
	}

	public void CloseHelpPanel() {
		if(OnHelpPanelClosed != null) { OnHelpPanelClosed(); }
		helpPanel.SetActive(false);
	}

	/// <summary>
	/// A payment between players uses the same prefab tiers. The coins start at the payer, end at
	/// the winner's centre and are deactivated a second later. They sit under the winner's UI, not
	/// the pot, so OnGains and ClearCoins never touch them.
	/// </summary>
	void OnPlayerGiveCoins(SeotdaPlayer player, SeotdaPlayer winner, int value) {
		GameObject newCoins = null;
		if(value <= 0) { return; }
		if(value < 11) {
			newCoins = Instantiate(coinPrefab);
		} else if(value < 51) {
			newCoins = Instantiate(coins3Prefab);
		} else if(value < 101) {
			newCoins = Instantiate(coins5Prefab);
		} else { 
			switch(Random.Range(0, 4)) {
			case 0:	newCoins = Instantiate(coins10Prefab);
				break;
			case 1: newCoins = Instantiate(coins10Prefab2);
				break;
			case 2: newCoins = Instantiate(coins10Prefab3);
				break;
			default: newCoins = Instantiate(coins10Prefab);
				break;
			}
		}
		newCoins.transform.SetParent(player.playerUI.transform);
		newCoins.transform.localRotation = Quaternion.identity;
		newCoins.transform.localScale = new Vector3(1, 1, 1);
		newCoins.transform.localPosition = new Vector3(0, 0, 0);
		newCoins.transform.SetParent(winner.playerUI.transform);
		newCoins.transform.SetAsLastSibling();
		iTween.MoveTo(newCoins, iTween.Hash("x", 0, "y", 0, "z", 0,"isLocal",true, "time", 0.5f));
		StartCoroutine(HideCoinsCoroutine(newCoins));
	}

	IEnumerator HideCoinsCoroutine(GameObject coins) {
		yield return new WaitForSeconds(1);
		coins.SetActive(false);
	}

}
