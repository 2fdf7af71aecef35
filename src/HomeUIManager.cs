/*
 * Drives the home screen: it shows and hides the menu widgets and moves between the main menu, the
 * level-choice camera view, the options panel and the other-games panel. Persistent state lives in
 * Save. The status string ("home", "play", "game") decides what Escape does, whether play mode
 * reopens on the next Start, and whether the delayed drag camera is attached. Static HomeUIAction
 * events announce each transition to other listeners. Handlers for options, level selection, the
 * store and multiplayer matchmaking are attached in OnEnable and removed in OnDisable. Every path
 * that leaves for another scene goes through StartScene, which hides the menu and runs
 * LoadLevelCoroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityStandardAssets.ImageEffects;
using System;
using UnityEngine.Analytics;

public class HomeUIManager : MonoBehaviour {

	public HomeCamera homeCamera;
	public GameObject logoImg;
	public GameObject mainPanel;
	public GameObject optionsPanel;
	public GameObject loadingPanel;
	public GameObject returnBtn;
	public GameObject returnBtn2;
	public GameObject chooseALevelTxt;
	public GameObject chooseALevelTxt2;
	public Text solitaireBtnTxt;
	public GameObject simpleSolitaireBtn;
	public GameObject advancedSolitaireBtn;
	public GameObject playKoiKoiBtn;
	public GameObject howToPlayKoiKoiBtn;
	public GameObject multiplayerBtn;
	public GameObject loadingMultiplayerPanel;
	public GameObject removeAdsBtn;
	public GameObject bottomLine;

	public GameObject otherGamesBtn;
	public GameObject otherGamesPanel;

	public GameObject koikoiChallengeBtn;

	public GameObject ratePopup;

	/// <summary>
	/// Holds the status saved by the previous session. Start reads it before overwriting the saved
	/// value with "home".
	/// </summary>
	private string status = "menu";
	/// <summary>
	/// Original text of the multiplayer loading panel. HideLoadingMultiplayerPanel restores it
	/// after OnMatchmakingFailed has replaced it with an error message.
	/// </summary>
	private string loadingMultiplayerText;

	#region Delegate

	/// <summary>
	/// Each event is raised only after a null check, so a transition with no subscribers does
	/// nothing.
	/// </summary>
	public delegate void HomeUIAction();

	public static event HomeUIAction OnStart;
	public static event HomeUIAction OnPlay;
	public static event HomeUIAction OnQuitPlay;
	public static event HomeUIAction OnOptions;
	public static event HomeUIAction OnOtherGames;
	public static event HomeUIAction OnQuitOptions;

	#endregion

	void Awake() {
		Screen.orientation = ScreenOrientation.AutoRotation;
		// Captured before any failure handler can change the text; otherwise the error message
		// would be kept as the default.
		loadingMultiplayerText = loadingMultiplayerPanel.transform.Find ("Text").GetComponent<Text> ().text;
		Translate();
		if (OnStart != null)
			OnStart.Invoke();
		ShowHomeWidgets();
	}

	void Start() {
		status = Save.Status();
		Save.SaveStatus("home");
		Save.SaveIsTutorial(false);
		// If the stored status was "play", the level-choice view is reopened. StartPlay then sees
		// "home" and passes its own guard.
		if(status == "play")
			StartPlay();

		// The rate popup appears only from level 5 on, while its display flag is still set, and
		// right after a win. MoveFrom slides it from 200 px above the screen height back to its
		// current position with elastic easing.
		if(Save.CurrentLevel() >= 5 && Save.DisplayRatePopup() && Save.LastGameIsAVictory()){
			iTween.MoveFrom(ratePopup, iTween.Hash(
				"y", Screen.height + 200,
				"easeType", "easeOutElastic",
				"time", 1.6f ));
			ratePopup.SetActive(true);
		}

	}

	#region Subscribe

	/// <summary>
	/// Each subscription here has a matching removal in OnDisable. Because the events are static, a
	/// handler left attached would keep calling a disabled or destroyed manager.
	/// </summary>
	void OnEnable(){
		OptionsUIManager.OnValidate += QuitOptions;

		HomeLevelManager.OnLevelStart += StartGame;

		Purchaser.OnStoreInitialized += OnStoreInitialized;
		Purchaser.OnNoAdsPurchased += OnNoAdsPurchased;
		Purchaser.OnPurchaseTest += OnPurchaseTest;

		KoiKoiMultiplayerManager.OnMatchmakingStarted += OnMatchmakingStarted;
		KoiKoiMultiplayerManager.OnMatchmakingFailed += OnMatchmakingFailed;
		KoiKoiMultiplayerManager.OnMultiplayerStarted += OnMultiplayerStarted;
		KoiKoiMultiplayerManager.OnQuitRoom += HideLoadingMultiplayerPanel;
	}

	void OnDisable(){
		OptionsUIManager.OnValidate -= QuitOptions;

		HomeLevelManager.OnLevelStart -= StartGame;

		Purchaser.OnStoreInitialized -= OnStoreInitialized;
		Purchaser.OnNoAdsPurchased -= OnNoAdsPurchased;
		Purchaser.OnPurchaseTest -= OnPurchaseTest;

		KoiKoiMultiplayerManager.OnMatchmakingStarted -= OnMatchmakingStarted;
		KoiKoiMultiplayerManager.OnMatchmakingFailed -= OnMatchmakingFailed;
		KoiKoiMultiplayerManager.OnMultiplayerStarted -= OnMultiplayerStarted;
		KoiKoiMultiplayerManager.OnQuitRoom -= HideLoadingMultiplayerPanel;
	}

	#endregion

	#region IAP Callbacks

	/// <summary>
	/// NoAdsIsBought returns false until the store has initialized. This callback re-checks once
	/// receipts are known and reveals the button when the product is not owned.
	/// </summary>
	private void OnStoreInitialized(){
		if(!Purchaser.NoAdsIsBought()){
			removeAdsBtn.gameObject.SetActive(true);
		}
	}

	#region Remove Ads

	public void OnNoAdsPurchased(){
		ProcessPurchase();
	}

	private void OnPurchaseTest(){
		ProcessPurchase();
	}

	[Header("IAP")]
	public GameObject portraitIAPMessage;
	public GameObject landscapeIAPMessage;

	/// <summary>
	/// Shared by both purchase callbacks. It hides the remove-ads button and slides in the
	/// thank-you message that matches the current layout: a screen wider than it is tall selects
	/// the landscape message.
	/// </summary>
	private void ProcessPurchase(){
		removeAdsBtn.SetActive(false);
		GameObject iapMessage = portraitIAPMessage;
		if(Screen.width > Screen.height)
			iapMessage = landscapeIAPMessage;
		iapMessage.GetComponentInChildren<Text>().text = Lang.Str("thx_iap");
		iTween.MoveFrom(iapMessage, iTween.Hash(
			"y", Screen.height + 200,
			"easeType", "easeOutElastic",
			"time", 1.6f ));
		iapMessage.SetActive(true);
	}

	#endregion
	
	#endregion

	/// <summary>
	/// Resetting on quit keeps the next launch's Start from reopening the level-choice view.
	/// </summary>
	void OnApplicationQuit(){
		Save.SaveStatus("home");
	}

	void Update(){
		// Escape quits only from the plain home state with neither panel open. In any other case
		// it returns to the menu, closes both panels and turns off the blur that StartOptions
		// enabled.
		if (Input.GetKeyDown(KeyCode.Escape)){
			if(Save.Status() == "home" && ! optionsPanel.activeInHierarchy && ! otherGamesPanel.activeInHierarchy)
				Application.Quit(); // On android : return to the main screen
			else{
				ReturnToMenu();
				optionsPanel.SetActive(false);
				otherGamesPanel.SetActive(false);
				Camera.main.GetComponent<BlurOptimized>().enabled = false;
			}
		}else if(Input.GetKeyDown(KeyCode.Menu)){
			// The menu is reset first, so options open from a clean home state.
			ReturnToMenu();
			StartOptions();
		}
	}

	private void ShowHomeWidgets () {
		logoImg.SetActive (true);
		mainPanel.SetActive (true);
		bottomLine.SetActive (true);

		if(! Purchaser.NoAdsIsBought()){
			removeAdsBtn.SetActive(true);
		}else{
			removeAdsBtn.SetActive(false);
		}
		// The button is disabled when there is no network at the time the widgets are shown;
		// nothing in this class makes it interactable again.
		if (Application.internetReachability == NetworkReachability.NotReachable)
			multiplayerBtn.GetComponent<Button>().interactable = false;
	}

	private void HideHomeWidgets () {
		logoImg.SetActive (false);
		mainPanel.SetActive (false);
		otherGamesPanel.SetActive(false);
		bottomLine.SetActive (false);
	}
	
	public void StartPlay () {
		// The guard makes repeated calls during play do nothing. This prevents a second
		// CameraDraggable coroutine and a duplicate OnPlay.
		if (Save.Status() != "play") {
			// Save
			Save.SaveStatus ("play");
			Save.SaveIsTutorial(false);
			HideHomeWidgets ();
			
			// Open the camera
			homeCamera.Play();
			
			// Narrow portrait screens use the alternate return button and title; for example,
			// 1080x1920 gives an aspect of 0.5625, which is below 0.7. ScaleFrom grows the title
			// from zero width and depth with a bounce over 1.5 s.
			if(Camera.main.aspect < 0.7f && Screen.orientation == ScreenOrientation.Portrait){
				returnBtn.SetActive(false);
				returnBtn2.SetActive(true);
				iTween.ScaleFrom(chooseALevelTxt2, iTween.Hash(
					"x", 0,
					"y", 1,
					"z", 0,
					"easeType", "easeOutBounce",
					"time", 1.5f ));
				chooseALevelTxt2.SetActive (true);
			}else{
				returnBtn.SetActive(true);
				returnBtn2.SetActive(false);
				iTween.ScaleFrom(chooseALevelTxt, iTween.Hash(
					"x", 0,
					"y", 1,
					"z", 0,
					"easeType", "easeOutBounce",
					"time", 1.5f ));
				chooseALevelTxt.SetActive (true);
			}
			
			StartCoroutine(CameraDraggable());
			
			if(OnPlay != null)
				OnPlay.Invoke ();
		}
	}
	
	/// <summary>
	/// Waits 2 s for the camera animation, then hands control to DragCamera. The status check skips
	/// this if the player went back to the menu during the wait, so the home camera is never left
	/// draggable.
	/// </summary>
	private IEnumerator CameraDraggable () {
		yield return new WaitForSeconds (2f);
		if (Save.Status () == "play") {
			homeCamera.StopAnimator();
			Camera.main.gameObject.AddComponent<DragCamera> ();
		}
	}

	/// <summary>
	/// Reached through HomeLevelManager.OnLevelStart. It stores the chosen level and sets the
	/// status to "game" before the scene loads.
	/// </summary>
	private void StartGame (int level) {
		Save.SaveIsTutorial(false);
		Save.SaveLevelPlayed (level);
		Save.SaveStatus ("game");
		StartScene("KoiKoi");
	}
	
	/// <summary>
	/// Shows the truncated percentage and fades in five card images in turn; card i+1 gets alpha
	/// progress/((i+1)*20). At 40%, card 1 is at 2 (fully opaque), card 2 at 1 and card 3 at about
	/// 0.67, while card 5 reaches 1 only at 100. Each card update yields one frame, so one pass
	/// over the cards spans five frames and the text refreshes once per pass.
	/// </summary>
	private IEnumerator LoadLevelCoroutine (string level) {
		AsyncOperation async = SceneManager.LoadSceneAsync (level);
		loadingPanel.SetActive (true);
		while (! async.isDone) {
			float progress = (async.progress * 100);
			loadingPanel.transform.Find ("Text").GetComponent<Text> ().text = "Loading...\n(" + Math.Truncate(progress) + "%)";
			for (int i = 0; i < 5; i++) {
				Image cardImage = loadingPanel.transform.Find("Card"+(i+1)).GetComponent<Image> (); 
				Color color = cardImage.color;
				color.a = progress / ((i + 1) * 20);
				cardImage.color = color;
				yield return null;
			}
		}
		if (Debug.isDebugBuild) {
			Debug.Log ("Loading complete");
		}
	}

	public void StartOptions () {
		HideHomeWidgets ();
		// The blur stays on behind the options panel until QuitOptions or Escape turns it off.
		Camera.main.GetComponent<BlurOptimized>().enabled = true;
		optionsPanel.SetActive (true);
		if(OnOptions != null)
			OnOptions.Invoke ();
	}

	/// <summary>
	/// Runs on OptionsUIManager.OnValidate. Labels are re-read through Lang.Str before the widgets
	/// reappear.
	/// </summary>
	private void QuitOptions () {
		Translate ();
		Camera.main.GetComponent<BlurOptimized>().enabled = false;
		ShowHomeWidgets ();
		optionsPanel.SetActive (false);
		if(OnQuitOptions != null)
			OnQuitOptions.Invoke ();
	}

	public void StartHowToPlay () {
		// The tutorial uses level 0 in the same KoiKoi scene and is told apart by
		// SaveIsTutorial(true).
		Save.SaveLevelPlayed (0);
		Save.SaveIsTutorial(true);
		StartScene ("KoiKoi");
	}

	public void ChooseKoiKoi() {
		HideHomeWidgets ();
		returnBtn.SetActive (true);
		StartPlay();
	}

	public void StartSolitaire () {
		StartScene ("Solitaire");
	}

	public void StartAdvancedSolitaire () {
		StartScene ("Solitaire2");
	}

	public void StartSutda () {
		StartScene ("Sutda");
	}

	/// <summary>
	/// Fills every translatable label from Lang.Str. It is called in Awake and again from
	/// QuitOptions.
	/// </summary>
	public void Translate () {
		solitaireBtnTxt.text = Lang.Str ("solitaire");
		chooseALevelTxt.GetComponent<Text> ().text = Lang.Str ("choose_a_level");
		chooseALevelTxt2.GetComponent<Text> ().text = Lang.Str ("choose_a_level");
		playKoiKoiBtn.GetComponentInChildren<Text> ().text = Lang.Str ("play_koikoi");
		howToPlayKoiKoiBtn.GetComponentInChildren<Text> ().text = Lang.Str ("tutorial");
		multiplayerBtn.GetComponentInChildren<Text>().text = Lang.Str ("multiplayer");
		otherGamesBtn.GetComponentInChildren<Text>().text = Lang.Str ("other_games");
	}

	/// <summary>
	/// Undoes StartPlay: it restarts the camera animator and sends the camera home, hides the
	/// level-choice widgets, and removes the DragCamera if CameraDraggable added one.
	/// </summary>
	public void ReturnToMenu () {
		Save.SaveStatus("home");
		homeCamera.StartAnimator();
		homeCamera.Home();
		ShowHomeWidgets ();
		returnBtn.SetActive(false);
		returnBtn2.SetActive(false);
		chooseALevelTxt.SetActive (false);
		chooseALevelTxt2.SetActive (false);
		otherGamesPanel.SetActive (false);
		if (Camera.main.gameObject.GetComponent<DragCamera> () != null)
			Destroy (Camera.main.gameObject.GetComponent<DragCamera> ());
		if (OnQuitPlay != null)
			OnQuitPlay.Invoke ();
	}

	#region Multiplayer

	public void OnMultiplayerClicked(){
		// The panel stays up until matchmaking starts, fails (the error shows for 3 s) or the room
		// is quit.
		loadingMultiplayerPanel.SetActive (true);

		KoiKoiMultiplayerManager.Instance.SignInAndStartMPGame();
	}

	private void OnMatchmakingStarted(){
		loadingMultiplayerPanel.SetActive (false);
	}

	private void OnMatchmakingFailed(){
		loadingMultiplayerPanel.transform.Find ("Text").GetComponent<Text> ().text = "Error : could not connect.";
		Invoke ("HideLoadingMultiplayerPanel", 3f);
	}

	private void HideLoadingMultiplayerPanel(){
		loadingMultiplayerPanel.SetActive (false);
		loadingMultiplayerPanel.transform.Find ("Text").GetComponent<Text> ().text = loadingMultiplayerText;
		mainPanel.SetActive (true);
		bottomLine.SetActive (true);
	}

	private void OnMultiplayerStarted(){
		Save.SaveIsTutorial(false);
		Save.SaveLevelPlayed (KoiKoiMultiplayerManager.MULTIPLAYER_LEVEL_ID);
		Save.SaveStatus ("game");
		StartScene ("KoiKoiMultiplayer");
	}

	#endregion

	#region KoiKoi Challenge

	public void StartKoiKoiChallenge () {
		StartScene ("KoiKoiChallenge");
	}

	#endregion

	public void ChooseOtherGames(){
		if(OnOtherGames != null)
			OnOtherGames.Invoke ();
		mainPanel.SetActive (false);
		otherGamesPanel.SetActive (true);
	}

	/// <summary>
	/// Hides the menu but keeps the logo visible over the loading panel.
	/// </summary>
	private void StartScene (string scene) {
		HideHomeWidgets ();
		logoImg.SetActive (true);
		chooseALevelTxt.SetActive (false);
		chooseALevelTxt2.SetActive (false);
		returnBtn.SetActive (false);
		returnBtn2.SetActive (false);
		StartCoroutine (LoadLevelCoroutine (scene));
	}
}
