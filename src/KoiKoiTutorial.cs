/*
 * Runs the guided first round as a chain of numbered popups, with step holding the number of the
 * last one shown. A popup moves on in one of two ways. Either Wait polls for a click on the panel
 * and then invokes the next method by name, or a game event handler checks step and moves on only
 * when it matches. At three points the class gives control back to the game by raising OnOya,
 * OnOyaProcess or OnRevealCardFromDeck. The sequence then resumes only when outside code calls one
 * of the public Popup methods. Init must run before any popup, and OnEndRound turns tutorial mode
 * off.
 */
using UnityEngine;
using System.Collections;

public class KoiKoiTutorial : MonoBehaviour {
    /// <summary>
    /// These static events are raised where the tutorial stops and lets the game carry on with its
    /// own logic.
    /// </summary>
    public delegate void TutorialAction();
    public static event TutorialAction OnOya;    
    public static event TutorialAction OnOyaProcess;
    public static event TutorialAction OnRevealCardFromDeck;

    KoiKoiController controller;
    GameObject tutorialPanel;
    GameObject currentPanel;
    /// <summary>
    /// Set by ShowPopup; the event handlers compare it with a popup number so that a game event
    /// only advances the tutorial at the matching point.
    /// </summary>
    int step;
    Card cardPlayedFromDeck;
    /// <summary>
    /// Set by any PanelTutorial pointer-down and cleared by Wait when it starts and once it has used
    /// the click.
    /// </summary>
    bool panelIsClicked;

    public int Step { get {return step;} }

	/// <summary>
	/// ShowPopup uses controller and tutorialPanel, so this must run first. The deck flag set here
	/// is cleared again in OnEndRound.
	/// </summary>
	public void Init(KoiKoiController ctrl, GameObject panel) {
        controller = ctrl;
        tutorialPanel = panel;

        controller.deck.isTutorial = true;
	}
    
    /// <summary>
    /// All of these are static events, so OnDisable must remove the same handlers; otherwise they
    /// would keep calling into a disabled or destroyed instance.
    /// </summary>
    void OnEnable() {
        // Gui events
        KoiKoiUIManager.OnQuitPanelOpened += Hide;
        KoiKoiUIManager.OnHelpPanelOpened += Hide;
        KoiKoiUIManager.OnQuitPanelClosed += Show;
        KoiKoiUIManager.OnHelpPanelClosed += Show;
        PanelTutorial.OnClick += PanelClicked;
        
        // Game events
        Player.OnCardSelected += OnCardSelected;
        CardTutorial.OnClick += CardTutorialClicked;
        KoiKoiUIManager.OnCardChosen += Popup13;
        KoiKoiController.OnPlayerTurn += OnPlayerTurn;
        KoiKoiYakuAnimationService.OnHiki += OnHiki;
        KoiKoiYakuAnimationService.OnHikiParticles += OnHikiParticles;
        KoiKoiYakuAnimationService.OnYakuDialog += OnYaku;
        KoiKoiController.OnEndRound += OnEndRound;
    }

    void OnDisable() {
        // Gui events
        KoiKoiUIManager.OnQuitPanelOpened -= Hide;
        KoiKoiUIManager.OnHelpPanelOpened -= Hide;
        KoiKoiUIManager.OnQuitPanelClosed -= Show;
        KoiKoiUIManager.OnHelpPanelClosed -= Show;
        PanelTutorial.OnClick -= PanelClicked;
        
        // Game events
        Player.OnCardSelected -= OnCardSelected;
        CardTutorial.OnClick -= CardTutorialClicked;
        KoiKoiUIManager.OnCardChosen -= Popup13;
        KoiKoiController.OnPlayerTurn -= OnPlayerTurn;
        KoiKoiYakuAnimationService.OnHiki -= OnHiki;
        KoiKoiYakuAnimationService.OnHikiParticles -= OnHikiParticles;
        KoiKoiYakuAnimationService.OnYakuDialog -= OnYaku;
        KoiKoiController.OnEndRound -= OnEndRound;        
    }

    /// <summary>
    /// The whole tutorial panel is hidden while the quit or help panel is open, and shown again by
    /// Show when that panel closes.
    /// </summary>
    void Hide() {
        tutorialPanel.SetActive(false);
    }

    void Show() {
        tutorialPanel.SetActive(true);
    }
    
    void PanelClicked() {
        panelIsClicked = true;
    }
    
    /// <summary>
    /// Hides the previous popup, then activates the child named "Tutorial" plus index and fills its
    /// Txt child from the language key "tutorial_" plus index, so index 7 uses "Tutorial7" and
    /// "tutorial_7". It then plays the panel's sound and scales the popup up from zero. step
    /// changes only while controller.Tutorial is non-null.
    /// </summary>
    void ShowPopup(int index) {
        if (currentPanel != null)
            currentPanel.SetActive(false);
            
        if (controller.Tutorial != null) { // can be null if user has already skipped tuto
            step = index; 
            currentPanel = tutorialPanel.transform.Find("Tutorial" + index).gameObject;
            if (Debug.isDebugBuild)  
                Debug.Log(Lang.Str("tutorial_" + index));
            currentPanel.transform.Find("Txt").GetComponent<UnityEngine.UI.Text>().text = Lang.Str("tutorial_" + index);
            currentPanel.SetActive(true);
            tutorialPanel.GetComponent<AudioSource>().Play();
            iTween.ScaleFrom(currentPanel, iTween.Hash("x", 0, "y", 0, "z", 0, "easeType", "easeOutElastic", "time", 1.2f));
        }
    }
    
    /// <summary>
    /// Forgets a click made earlier on a popup that has no Wait, so that it cannot skip this one.
    /// Repeats a pause of waitingTime and one frame until a click is seen. It then clears the flag,
    /// hides the current popup and invokes fct after 0.2 s. Because Invoke looks methods up by
    /// name, fct must name a parameterless method of this class.
    /// </summary>
    IEnumerator Wait(string fct, float waitingTime = 0f) {
        bool next = false;
        panelIsClicked = false;
        while (!next) {
            yield return new WaitForSeconds(waitingTime);
            if (panelIsClicked) {
                panelIsClicked = false;
                currentPanel.SetActive(false);
                Invoke(fct, 0.2f);
                next = true;
                yield break;
            }
            
            yield return null;
        }
    }
    
    // 1er clic : L'ennemi débute la partie
    public void Popup1() {
        ShowPopup(1);
        StartCoroutine(Wait("Popup2"));
    }
    
    // 2ème clic : Vous débutez la manche
    void Popup2() {
        ShowPopup(2);
        StartCoroutine(Wait("Popup3"));
    }
    
    // 3ème clic : OYA (dessiner 8 cartes / LAP)
    void Popup3() {
        ShowPopup(3);
        StartCoroutine(Wait("Oya"));    
    }
    
    /// <summary>
    /// Popup4 is public and is not called from this class, so the chain stops here until outside
    /// code resumes it.
    /// </summary>
    void Oya() {
        if (OnOya != null)
		    OnOya();
    }

    // 4ème clic : Mains des joueurs    
    public void Popup4() {
        ShowPopup(4);
        StartCoroutine(Wait("Popup5"));
    }
    
    // 5ème clic : Jouer 1 ou plusieurs cartes en début de partie
    void Popup5() {
        ShowPopup(5);
        StartCoroutine(Wait("ProcessOya"));
    }
    
    void ProcessOya() {
        if (OnOyaProcess != null)
		    OnOyaProcess();
    }

    // 6ème clic : Deck
    public void Popup6() {
        ShowPopup(6);
        StartCoroutine(Wait("Popup7"));
    }
    
    // 7ème clic : Ba
    void Popup7() {
        ShowPopup(7);
        StartCoroutine(Wait("Popup8"));
    }

    // 8ème clic : But du jeu
    void Popup8() {
        ShowPopup(8);
        StartCoroutine(Wait("Popup9"));
    }
    
    // 9ème clic : Jouez votre 1ère carte
    void Popup9() {
        ShowPopup(9);
        // No Wait here: the tutorial moves on only through OnCardSelected at step 9.
        controller.CurrentPlayerMustPlay();
    }

    /// <summary>
    /// Only two card and step pairs react; every other selection is ignored. At step 9, MustPlay is
    /// cleared so that a second click cannot play the card through SelectCardFromHand. Instead a
    /// CardTutorial component is added, and clicking it leads to Popup11, which plays the card.
    /// </summary>
    void OnCardSelected(Player player, Card card) {
        if (card.Id == 28 && step == 9) { // Le saule choisi
            player.MustPlay = false;
            currentPanel.SetActive(false);
            controller.ba.IndicateCardsOfMonth(card.Month);

            Popup10(card);             
        }
        else if (card.Id == 24 && step == 15) { // Le 3 choisi
            currentPanel.SetActive(false);
            controller.ba.IndicateCardsOfMonth(card.Month);
                        
            Popup16(card);
        }
    }
    
    // 10ème clic : Posez la carte du ba pour en récupérer une autre    
    void Popup10(Card card) {
        ShowPopup(10);
        card.gameObject.AddComponent<CardTutorial>();
    }
    
    void CardTutorialClicked(Card card) {
        if (step == 10) {
            Popup11(card);
        }
    }
    
    // 11ème clic : Piochez ensuite une carte dans votre deck
    void Popup11(Card card) {
        // The component is removed so later clicks cannot start this step again. MustPlay is
        // restored and the selection cleared before card.Play.
        Destroy(card.gameObject.GetComponent<CardTutorial>());
        
        currentPanel.SetActive(false);
        controller.CurrentPlayer.MustPlay = true;
        controller.CurrentPlayer.CardSelected = null;
        card.Play(controller.CurrentPlayer);

        // Popup 11 appears 3 s after the card has been played.
        StartCoroutine(WaitingForPopup11());
    }
    
    IEnumerator WaitingForPopup11() {
        yield return new WaitForSeconds(3f);
        ShowPopup(11);
        StartCoroutine(Wait("RevealCardFromDeck", 0.1f));       
    }
    
    void RevealCardFromDeck() {
        if (OnRevealCardFromDeck != null)
		    OnRevealCardFromDeck();
    }
    
    // 12ème clic : La carte piochée est identique. La poser permet d'enlever les autres
    public void Popup12(Card card) {
        // Stored so that PlayCardFromDeck, invoked by name from Wait, knows which card to play.
        cardPlayedFromDeck = card;
        StartCoroutine(WaitBeforePlayDeckCard());
    }
    
    /// <summary>
    /// Starts the Wait loop 2 s after the call and shows popup 12 one second later, so a click then
    /// both hides popup 12 and plays the stored deck card.
    /// </summary>
    IEnumerator WaitBeforePlayDeckCard() {
        yield return new WaitForSeconds(2f);
        StartCoroutine(Wait("PlayCardFromDeck", 0.3f));
        yield return new WaitForSeconds(1f);
        ShowPopup(12);
    }  
    
    void PlayCardFromDeck() {
        cardPlayedFromDeck.PlayFromDeck(controller.CurrentPlayer);
    }
    
    // 13ème clic : Repiochez une carte identique ou différente
    void Popup13() {
        // Raised through KoiKoiUIManager.OnCardChosen and ignored except at step 12. It has no
        // Wait, so popup 13 stays up until the next ShowPopup hides it.
        if (step == 12) { 
            ShowPopup(13);
        }
    }
    
    // 14ème clic : La carte piochée est différente. Posez la carte choisie, puis placez la carte restante dans vos gains.
    public void Popup14(Card card) {
        cardPlayedFromDeck = card;
        StartCoroutine(WaitingForPopup14());
    }
    
    IEnumerator WaitingForPopup14() {
        yield return new WaitForSeconds(1.5f);
        ShowPopup(14);
        StartCoroutine(Wait("PlayCardFromDeck", 0.1f));
    }
    
    // 15ème clic : Cliquez sur votre 3 pour placer vos cartes en gagne ou ba
    void OnPlayerTurn() {
        // Turns at step 14 lead to popup 15 and turns at step 19 lead to popup 20; every other
        // turn passes without effect.
        if (step == 14) {
            Popup15();
        }
        else if (step == 19) {
            Popup20();
        }
    }
    
    void Popup15() {
        StartCoroutine(WaitingForPopup15());
    }
    
    IEnumerator WaitingForPopup15() {
        yield return new WaitForSeconds(1f);
        ShowPopup(15);
    }
    
    // 16ème clic : Déplacer la carte pour former le et en gagner 7 !
    void Popup16(Card card) {       
        // Advances only through OnHiki while step is still 16.
        ShowPopup(16);
    }
    
    void OnHiki(Card cardPlayed, System.Collections.Generic.List<Card> cards) {
        if (step == 16) {
            currentPanel.SetActive(false);
            Popup17();
        }
    }
    
    void OnHikiParticles() {
        // Hides the current popup whatever the step is.
        currentPanel.SetActive(false);
    }
    
    // 17ème clic : Posez ensuite votre dernière carte en ba car il n'y a plus que 1 mois
    void Popup17() {
        controller.CurrentPlayer.MustPlay = true;
        StartCoroutine(WaitingForPopup17());
    }
    
    IEnumerator WaitingForPopup17() {
        yield return new WaitForSeconds(1f);
        ShowPopup(17);
        StartCoroutine(Wait("Popup18"));
    }
    
    // 18ème clic : Piochez la 1er carte ...
    void Popup18() {
        ShowPopup(18);
        StartCoroutine(Wait("Popup19"));
    }
    
    // 19ème clic : Cliquez ensuite à nouveau sur votre 3...
    void Popup19() {
        ShowPopup(19);
        StartCoroutine(Wait("RevealCardFromDeck", 0.1f));
    }
    
    // 20ème clic : Posez la carte (même mois)
    void Popup20() {
        ShowPopup(20);
        // After this the next advance comes from OnYaku rather than from a click.
        StartCoroutine(Wait("ClosePopup"));
    }
         
    void OnYaku(System.Collections.Generic.List<YakuEntity> yakus) {
        // Runs on every yaku dialog with no step check. After OnEndRound, ShowPopup displays
        // nothing because controller.Tutorial is null.
        Popup21();
    }
    
    // 21ème clic : Vous avez fait 7 points. Koi-koi pour partir faire une autre main ?
    void Popup21() {
        // A Wait still pending on popup 20 (its card played with no click on it) would take the click
        // meant for popup 21.
        StopAllCoroutines();
        StartCoroutine(WaitingForPopup21());    
    }
    
    IEnumerator WaitingForPopup21() {
        yield return new WaitForSeconds(1.5f);
        ShowPopup(21);
        StartCoroutine(Wait("Popup22"));
    }
    
    // 22ème clic : Le décompte est arrêté. Vous continuez à jouer.
    void Popup22() {
        ShowPopup(22);
        StartCoroutine(Wait("Popup23"));
    }
    
    // 23ème clic : Vous pouvez réarranger votre main en cliquant dessus.
    void Popup23() {
        ShowPopup(23);
        StartCoroutine(Wait("Popup24"));
    }
       
    // 24ème clic : Plus aucune correspondance donc vous finissez le round
    void Popup24() {
        ShowPopup(24);
        StartCoroutine(Wait("ClosePopup"));        
    }

    void ClosePopup() {
        currentPanel.SetActive(false);
    }

    void OnEndRound(int round, int playerCoins, int opponentCoins) {
        // Leaves tutorial mode. Clearing controller.Tutorial makes every later ShowPopup call skip
        // showing a popup.
        controller.deck.isTutorial = false;
        controller.Tutorial = null;
    }
}
