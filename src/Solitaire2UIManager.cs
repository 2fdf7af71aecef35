/*
 * Runs the solitaire-2 screen's overlay UI. Start fills localized labels once. While enabled, the
 * component mirrors the controller's score, time and victory events and orientation changes onto
 * text and layout. The quit and help buttons toggle panels and raise static events for other
 * listeners. ReturnToMenu fires its event before loading the Home scene, so subscribers run while
 * this scene is still loaded.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class Solitaire2UIManager : MonoBehaviour {
		/// <summary>
		/// One parameterless signature shared by all five static events; because the events are
		/// static, subscribers outlive any single scene and must remove themselves.
		/// </summary>
		public delegate void Solitaire2UIAction();

		public static event Solitaire2UIAction OnQuitPanelOpened;
		public static event Solitaire2UIAction OnQuitPanelClosed;
		public static event Solitaire2UIAction OnReturnToMenu;
		public static event Solitaire2UIAction OnHelpPanelOpened;
		public static event Solitaire2UIAction OnHelpPanelClosed;

		public GameObject quitPanel;
		public GameObject helpPanel;
		public GameObject victoryTxt;
		public GameObject finalScoreTxt;
		public GameObject returnBtn;
		public GameObject helpPanelContent;
		public GameObject baseElements;

		public Text scoreTxt;
		public Text newBestScoreTxt;
		public Text timeTxt;
		public Text recordTxt;

		private void Start() {
			// Transform.Find returns null for a missing child path, so renaming any of these
			// objects makes the GetComponent call that follows throw.
			quitPanel.gameObject.transform.Find("ButtonYes/Text").GetComponent<Text>().text = Lang.Str("yes");
			quitPanel.gameObject.transform.Find("ButtonNo/Text").GetComponent<Text>().text = Lang.Str("nonono");
			quitPanel.gameObject.transform.Find("Txt").GetComponent<Text>().text = Lang.Str("leave_the_game");

			victoryTxt.GetComponent<Text>().text = Lang.Str("you_win");

			helpPanelContent.transform.Find("SolitaireRules").GetComponent<Text>().text = Lang.Str("solitaire_rules");
			helpPanelContent.transform.Find("RulesTxt").GetComponent<Text>().text = Lang.Str("solitaire2_rules");

			foreach (Month month in System.Enum.GetValues(typeof(Month))) {
				// The name of each Month value is both the child object name under Months and the
				// localization key.
				helpPanelContent.transform.Find("Months").Find(month.ToString()).Find("Text").GetComponent<Text>().text = Lang.Str(month.ToString());
			}

			newBestScoreTxt.text = Lang.Str("new_record");
			recordTxt.text = "Record " + Solitaire2Save.BestScore();
		}

		void OnEnable() {
			// Pairing these subscriptions with the removals in OnDisable keeps the static events
			// from calling into a disabled or destroyed manager.
			Solitaire2Controller.OnPoints += OnPoints;
			Solitaire2Controller.OnTime += OnTime;
			Solitaire2Controller.OnVictory += OnVictory;

			Solitaire2LayoutOrientation.OnOrientationChange += OnOrientationChange;
		}

		void OnDisable() {
			Solitaire2Controller.OnPoints -= OnPoints;
			Solitaire2Controller.OnTime -= OnTime;
			Solitaire2Controller.OnVictory -= OnVictory;

			Solitaire2LayoutOrientation.OnOrientationChange -= OnOrientationChange;
		}

		public void OnQuitBtnClicked() {
			// A second click while the panel is open closes it, so the button works as a toggle.
			if (quitPanel.activeSelf) {
				CloseQuitPanel ();
				return;
			}

			quitPanel.SetActive(true);
            // ScaleFrom grows the panel from zero y and z scale back to its set scale over one
            // second with an elastic ease.
            iTween.ScaleFrom(quitPanel, iTween.Hash("y", 0, "z", 0, "easeType", "easeOutElastic", "time", 1f));

			// The null check is needed because invoking an event with no subscribers throws.
			if(OnQuitPanelOpened != null) {
				OnQuitPanelOpened();
			}
		}

		public void CloseQuitPanel() {
			quitPanel.SetActive(false);

			if(OnQuitPanelClosed != null) {
				OnQuitPanelClosed();
			}
		}

		public void ReturnToMenu() {
			if(OnReturnToMenu != null) {
				OnReturnToMenu();
			}
			SceneManager.LoadScene("Home");
		}

		public void OnHelpBtnClicked() {
			if (helpPanel.activeSelf) {
				CloseHelpPanel ();
				return;
			}

			if(OnHelpPanelOpened != null) {
				OnHelpPanelOpened();
			}

            baseElements.SetActive(false);
            // Camera.main must carry a BlurOptimized component; the blur stays on until
            // CloseHelpPanel turns it off.
            Camera.main.GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized>().enabled = true;
			helpPanel.SetActive(true);

            iTween.ScaleFrom(helpPanel, iTween.Hash("y", 0, "z", 0, "easeType", "easeOutElastic", "time", 1f));
		}

		public void CloseHelpPanel() {
			if(OnHelpPanelClosed != null) {
				OnHelpPanelClosed();
			}

            baseElements.SetActive(true);
            Camera.main.GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized>().enabled = false;
			helpPanel.SetActive(false);
		}

		private void OnVictory(int points) {
			HideBaseElements ();
			returnBtn.SetActive (true);

			Camera.main.GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized>().enabled = true;

            iTween.ScaleFrom(victoryTxt, iTween.Hash("y", 0, "z", 0, "easeType", "easeOutElastic", "time", 1f));
            victoryTxt.SetActive (true);
			scoreTxt.gameObject.SetActive(false);

			// Built from the last "Score N" text in scoreTxt and the best score read before the
			// save below. With 120 points and a best of 100, it shows best 100 and then stores
			// 120.
			finalScoreTxt.GetComponent<Text> ().text = scoreTxt.text + "\n" + Lang.Str("best_score") + " " + Solitaire2Save.BestScore ();

            iTween.ScaleFrom(finalScoreTxt, iTween.Hash("y", 0, "z", 0, "easeType", "easeOutElastic", "time", 1f));
            finalScoreTxt.SetActive (true);

			// The test is strictly greater, so tying the best score shows no new-record text and
			// saves nothing.
			if (points > Solitaire2Save.BestScore ()) {
                iTween.ScaleFrom(newBestScoreTxt.gameObject, iTween.Hash("y", 0, "z", 0, "easeType", "easeOutElastic", "time", 1f));
                newBestScoreTxt.gameObject.SetActive (true);
				Solitaire2Save.SaveBestScore (points);
			}
		}

		private void HideBaseElements () {
			baseElements.SetActive (false);
		}

		private void OnPoints(int points) {
			scoreTxt.text = "Score " + points;
		}

		private void OnTime(float time) {
			TimeSpan t = TimeSpan.FromSeconds(time);
			string answer = string.Empty;
			// Under an hour shows minutes and seconds, so 125.7 becomes 02:05; from 3600 seconds
			// on, hours are added, so 3725 becomes 01:02:05.
			if (time < 3600) {
				answer = string.Format("{0:D2}:{1:D2}", t.Minutes, t.Seconds);
			}
			else {
				answer =  string.Format("{0:D2}:{1:D2}:{2:D2}", t.Hours, t.Minutes, t.Seconds);
			}

			timeTxt.text = answer;
		}

		private void OnOrientationChange(Orientation o) {
			if (o == Orientation.Portrait) {
				baseElements.transform.Find("QuitBtnPortrait").gameObject.SetActive(true);
				baseElements.transform.Find("HelpBtnPortrait").gameObject.SetActive(true);
				// Portrait shrinks the month legend to 0.35 scale at one position; any other
				// value, Undefined included, restores full scale at another position.
				helpPanelContent.transform.Find("Months").localPosition = new Vector3(87, -230, 0);
				helpPanelContent.transform.Find("Months").localScale = new Vector3(0.35f, 0.35f, 0.35f);
			} else {
                baseElements.transform.Find("QuitBtnPortrait").gameObject.SetActive(false);
                baseElements.transform.Find("HelpBtnPortrait").gameObject.SetActive(false);
				helpPanelContent.transform.Find("Months").localPosition = new Vector3(210, 500, 0);
				helpPanelContent.transform.Find("Months").localScale = new Vector3(1f, 1f, 1f);
			}
		}
	}
