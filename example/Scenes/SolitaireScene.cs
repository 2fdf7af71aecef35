// The Solitaire scene: the deck, 11 rows of 4 for the months, the November row, the UI, sounds and particles.
using System.Collections.Generic;
using UnityEngine;

public static class SolitaireScene
{
    public static void Build()
    {
        Kit.MainCamera(12f);

        // The scene's cards take clicks in the rows: their HandCardEventManager is on from the start.
        GameObject[] prefabs = Kit.CardPrefabs(Kit.Range(48));
        foreach (GameObject prefab in prefabs)
            prefab.GetComponent<HandCardEventManager>().enabled = true;
        GameObject deckObj = Kit.Obj("Deck");
        deckObj.transform.position = new Vector3(-19f, 0, 8f);
        Deck deck = deckObj.AddComponent<Deck>();
        deck.cardsPrefab = prefabs;
        deckObj.AddComponent<DeckView>().isSolitaire = true;

        // The rows are children of the zone, which lines them up 3 apart; November has its own row.
        SolitaireGameZone sgz = Kit.Obj<SolitaireGameZone>("GameZone");
        sgz.transform.position = new Vector3(-15f, 0, 8f);
        sgz.rows = new List<SolitaireGameZoneRow>();
        for (int i = 0; i < 11; i++) {
            SolitaireGameZoneRow row = Kit.Obj<SolitaireGameZoneRow>("Row" + (i + 1), sgz.transform);
            row.transform.localPosition = new Vector3(3f * i, 0, 0);
            sgz.rows.Add(row);
        }
        SolitaireGameZoneRow novemberRow = Kit.Obj<SolitaireGameZoneRow>("NovemberRow");
        novemberRow.transform.position = new Vector3(-16f, 0, -10f);
        novemberRow.isNovemberRow = true;

        SolitaireController controller = Kit.Obj<SolitaireController>("SolitaireController");
        controller.deck = deck;
        controller.sgz = sgz;
        controller.novemberRow = novemberRow;
        controller.cardCanBeChosenSprite = Kit.Sprite("card_can_be_chosen");

        // The sound manager's own first AudioSource is the ambiance; the camera's is the music.
        GameObject sound = Kit.Obj("SolitaireSoundManager");
        sound.AddComponent<AudioSource>();
        Kit.FillClips(sound.AddComponent<SolitaireSoundManager>());
        Kit.FillParticles(Kit.Obj<SolitaireParticlesManager>("SolitaireParticlesManager"));
        GameObject managers = Kit.Obj("Managers");
        managers.AddComponent<SolitaireAchievementsManager>();
        managers.AddComponent<UnityAds>();

        BuildUI();
    }

    static void BuildUI()
    {
        Transform canvas = Kit.UI("Canvas", null).transform;
        SolitaireUIManager ui = canvas.gameObject.AddComponent<SolitaireUIManager>();

        // What the end of a game hides; the results and the return button stay outside it.
        ui.baseElements = Kit.UI("BaseElements", canvas);
        Kit.Btn("QuitBtn", ui.baseElements.transform, ui.OnQuitBtnClicked);
        Kit.Btn("HelpBtn", ui.baseElements.transform, ui.OnHelpBtnClicked);

        ui.nbVictoriesTxt = Kit.Label("NbVictoriesTxt", canvas).gameObject;
        ui.defeatTxt = Kit.Label("DefeatTxt", canvas, "", false).gameObject;
        ui.victoryTxt = Kit.Label("VictoryTxt", canvas, "", false).gameObject;
        ui.percentTxt = Kit.Label("PercentTxt", canvas, "", false).gameObject;
        ui.returnBtn = Kit.Btn("ReturnBtn", canvas, ui.ReturnToMenu, null, false);
        ui.makeAWish = Kit.Img("MakeAWish", canvas, "make_a_wish", false).gameObject;

        ui.quitPanel = Kit.QuitPanel("QuitPanel", canvas, ui.ReturnToMenu, ui.CloseQuitPanel);

        ui.helpPanel = Kit.UI("HelpPanel", canvas, false);
        ui.helpPanelContent = Kit.UI("HelpPanelContent", ui.helpPanel.transform);
        Kit.Label("SolitaireRules", ui.helpPanelContent.transform);
        Kit.Label("RulesTxt", ui.helpPanelContent.transform);
        Kit.Img("November", ui.helpPanelContent.transform, "november_cards");
        Kit.Label("Text", ui.helpPanelContent.transform.Find("November"));
        Kit.Btn("CloseBtn", ui.helpPanel.transform, ui.CloseHelpPanel);
    }
}
