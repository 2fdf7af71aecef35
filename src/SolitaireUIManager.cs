/*
 * Drives the solitaire scene's overlay. Start fills the texts through Lang.Str and the stored
 * victory count. Buttons toggle the quit and help panels and announce each change through static
 * events. Controller victory and defeat events hide the base elements, blur the main camera and
 * show the result. Panels and texts pop in with elastic iTween scale tweens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using UnityEngine.SceneManagement;

public class SolitaireUIManager : MonoBehaviour {
    /// <summary>
    /// SolitaireSoundManager subscribes to the help and quit panel events to play its panel clip.
    /// </summary>
    public static event SolitaireUIAction OnQuitPanelOpened;
    public static event SolitaireUIAction OnQuitPanelClosed;
    public static event SolitaireUIAction OnReturnToMenu;
    public static event SolitaireUIAction OnHelpPanelOpened;
    public static event SolitaireUIAction OnHelpPanelClosed;
    public delegate void SolitaireUIAction();
    public GameObject makeAWish;
    public GameObject quitPanel;
    public GameObject defeatTxt;
    public GameObject victoryTxt;
    public GameObject percentTxt;
    public GameObject nbVictoriesTxt;
    public GameObject returnBtn;
    public GameObject helpPanel;
    public GameObject helpPanelContent;

    public GameObject baseElements;

    private void Start() {
        nbVictoriesTxt.GetComponent<Text>().text = Lang.Str("success")+" "+SolitaireSave.Victories();
        // Children are found by name, so the quit panel must keep ButtonYes, ButtonNo and Txt at
        // these paths.
        quitPanel.gameObject.transform.Find("ButtonYes").Find("Text").GetComponent<Text>().text = Lang.Str("yes");
        quitPanel.gameObject.transform.Find("ButtonNo").Find("Text").GetComponent<Text>().text = Lang.Str("nonono");
        quitPanel.gameObject.transform.Find("Txt").GetComponent<Text>().text = Lang.Str("leave_the_game");
        defeatTxt.GetComponent<Text>().text = Lang.Str("you_lose");
        victoryTxt.GetComponent<Text>().text = Lang.Str("you_win");

        helpPanelContent.transform.Find("SolitaireRules").GetComponent<Text>().text = Lang.Str("solitaire_rules");
        helpPanelContent.transform.Find("RulesTxt").GetComponent<Text>().text = Lang.Str("solitaire_rules_text");
        helpPanelContent.transform.Find("November").Find("Text").GetComponent<Text>().text = Lang.Str("november_cards");
    }

    private void OnEnable() {
        SolitaireController.OnVictory += OnVictory;
        SolitaireController.OnDefeat += OnDefeat;
    }

    private void OnDisable() {
        SolitaireController.OnVictory -= OnVictory;
        SolitaireController.OnDefeat -= OnDefeat;
    }

    private IEnumerator MakeAWishDezoom() {
        // Waits two seconds, then starts a shrink along y and z and hides the object in the same
        // step.
        yield return new WaitForSeconds(2f);
        iTween.ScaleTo(makeAWish, iTween.Hash("y", 0, "z", 0, "easeType", "easeOutElastic", "time", 0.6f));
        makeAWish.SetActive(false);
    }

    public void OnQuitBtnClicked() {
        // A second click on the quit button closes the panel, the same as CloseQuitPanel.
        if (quitPanel.activeSelf) {
            CloseQuitPanel();
        } else {
            // The panel is activated before the tween so the scale-from animation is visible.
            quitPanel.SetActive(true);
            iTween.ScaleFrom(quitPanel, iTween.Hash("y", 0, "z", 0, "easeType", "easeOutElastic", "time", 1f));
            if (OnQuitPanelOpened != null) { OnQuitPanelOpened(); }
        }
    }

    public void CloseQuitPanel() {
        quitPanel.SetActive(false);
        if (OnQuitPanelClosed != null) { OnQuitPanelClosed(); }
    }

    public void ReturnToMenu() {
        if (OnReturnToMenu != null) { OnReturnToMenu(); }
        // Listeners run before the load of the Home scene starts.
        SceneManager.LoadScene("Home");
    }

    private void OnVictory(SolitaireGameZone sgz) {
        HideBaseElements();
        returnBtn.SetActive(true);
        Camera.main.GetComponent<BlurOptimized>().enabled = true;
        iTween.ScaleFrom(victoryTxt, iTween.Hash("y", 0, "z", 0, "easeType", "easeOutElastic", "time", 1f));
        victoryTxt.SetActive(true);
        // A victory always shows 100 percent.
        ShowPercent(100f);
        iTween.PunchScale(nbVictoriesTxt, iTween.Hash("x", 2, "y", 2, "z", 2,"easeType", "easeOutElastic", "time", 2f));
        // Rereads the stored count so the text shows the current total.
        nbVictoriesTxt.GetComponent<Text>().text = Lang.Str("success")+" "+SolitaireSave.Victories();
    }

    private void OnDefeat(float percent) {
        HideBaseElements();
        returnBtn.SetActive(true);
        // A defeat shows the percent the controller passed in.
        Camera.main.GetComponent<BlurOptimized>().enabled = true;
        iTween.ScaleFrom(defeatTxt, iTween.Hash("y", 0, "z", 0, "easeType", "easeOutElastic", "time", 1f));
        defeatTxt.SetActive(true);
        ShowPercent(percent);
    }

    private void HideBaseElements() {
        baseElements.SetActive(false);
    }

    private void ShowPercent(float percent) {
        // The number is written as is, ahead of the localized suffix; at exactly 100 an
        // exclamation mark is added.
        percentTxt.GetComponent<Text>().text = percent+Lang.Str("percent_completed");
        if (percent == 100) { percentTxt.GetComponent<Text>().text += "!"; }
        // The half-second delay makes the percentage pop in after the result text.
        iTween.ScaleFrom(percentTxt, iTween.Hash("y", 0, "z", 0, "easeType", "easeOutElastic", "time", 1f, "delay", 0.5f));
        percentTxt.SetActive(true);
    }

    public void OnHelpBtnClicked() {
        if (helpPanel.activeSelf) {
            CloseHelpPanel();
        } else {
            // Opening the help panel blurs the camera; CloseHelpPanel turns the blur off again.
            if (OnHelpPanelOpened != null) { OnHelpPanelOpened(); }
            Camera.main.GetComponent<BlurOptimized>().enabled = true;
            helpPanel.SetActive(true);
            iTween.ScaleFrom(helpPanel, iTween.Hash("y", 0, "z", 0, "easeType", "easeOutElastic", "time", 1f));
        }
    }

    public void CloseHelpPanel() {
        if (OnHelpPanelClosed != null) { OnHelpPanelClosed(); }
        Camera.main.GetComponent<BlurOptimized>().enabled = false;
        helpPanel.SetActive(false);
    }

}
