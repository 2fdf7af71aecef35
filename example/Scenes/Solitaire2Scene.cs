// The Solitaire2 scene (advanced solitaire): deck, waste, seven columns dealt 1 to 7, four foundations,
// drag and drop, the layout that follows the screen, and the score, time, help and quit UI.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Solitaire2Scene
{
    /// <summary>
    /// Build wires the controller with its deck, waste, columns and foundations, then adds the UI
    /// and the sound, particles, achievements and ads objects. The UI manager is not handed to the
    /// controller here.
    /// </summary>
    public static void Build()
    {
        // Top-down over the table: landscape and portrait layouts (set by the controller) both fit.
        GameObject cam = Kit.MainCamera(36f);
        // The camera sits 100 units up at x -12, z 38, and CameraShake is attached to it.
        cam.transform.position = new Vector3(-12, 100, 38);
        cam.AddComponent<CameraShake>();

        GameObject controllerObj = Kit.Obj("Solitaire2Controller");
        Solitaire2Controller controller = controllerObj.AddComponent<Solitaire2Controller>();
        // DragAndDrop shares the controller's object.
        controllerObj.AddComponent<DragAndDrop>();
        Kit.Obj<Solitaire2LayoutOrientation>("LayoutOrientation");

        // Solitaire cards answer clicks: their HandCardEventManager is on.
        GameObject[] prefabs = Kit.CardPrefabs(Kit.Range(48));
        // All 48 prefabs are changed before the deck takes them, so every card it creates already
        // has its event manager on.
        foreach (GameObject p in prefabs)
            p.GetComponent<HandCardEventManager>().enabled = true;

        GameObject deckObj = Kit.Obj("Deck");
        Deck deck = deckObj.AddComponent<Deck>();
        deck.cardsPrefab = prefabs;
        deckObj.AddComponent<DeckView>().isSolitaire = true;
        // EmptyDeck is a child of the deck object. A 90-degree turn about X makes its sprite face
        // +Y, toward the camera above. The collider's thin 0.01 depth then lies along the world
        // vertical.
        GameObject emptyDeck = Kit.Obj("EmptyDeck", deckObj.transform);
        emptyDeck.transform.localRotation = Quaternion.Euler(90, 0, 0);
        emptyDeck.AddComponent<Solitaire2EmptyDeck>();
        emptyDeck.AddComponent<SpriteRenderer>().sprite = Kit.Sprite("empty_deck");
        emptyDeck.AddComponent<BoxCollider>().size = new Vector3(1f, 1.5f, 0.01f);
        controller.deck = deck;

        controller.waste = Kit.Obj<Solitaire2Waste>("Waste");

        Transform columns = Kit.Obj("Columns").transform;
        controller.columns = new List<Solitaire2Column>();
        // initialCardNumber runs 1 to 7, so Column1 gets 1 card and Column7 gets 7, which deals 28
        // cards in all.
        for (int i = 0; i < 7; i++) {
            Solitaire2Column column = Kit.Obj<Solitaire2Column>("Column" + (i + 1), columns);
            column.initialCardNumber = i + 1;
            // The empty slot lies where the column's first card goes.
            Slot(column.transform, new Vector3(0, 0, -2.3f), 2f);
            controller.columns.Add(column);
        }
        controller.foundations = new List<Solitaire2Foundation>();
        for (int i = 0; i < 4; i++) {
            // The foundations are also parented under Columns. Their slot sits at their own origin
            // at scale 1.8, where the columns use an offset slot at scale 2.
            Solitaire2Foundation foundation = Kit.Obj<Solitaire2Foundation>("Foundation" + (i + 1), columns);
            Slot(foundation.transform, Vector3.zero, 1.8f);
            controller.foundations.Add(foundation);
        }

        BuildUI();

        GameObject sound = Kit.Obj("Solitaire2SoundManager");
        sound.AddComponent<AudioSource>();
        Kit.FillClips(sound.AddComponent<Solitaire2SoundManager>());
        Kit.FillParticles(Kit.Obj<Solitaire2ParticlesManager>("Solitaire2ParticlesManager"));
        Kit.Obj<Solitaire2AchievementsManager>("Solitaire2AchievementsManager");
        Kit.Obj<UnityAds>("UnityAds");
    }

    /// <summary>
    /// Slot is shared by columns and foundations: the child is named EmptyColumn and carries an
    /// EmptyColumn component in both cases. Like EmptyDeck, it is turned flat to face the camera,
    /// and its sprite is on a Front child.
    /// </summary>
    static void Slot(Transform parent, Vector3 position, float scale)
    {
        GameObject slot = Kit.Obj("EmptyColumn", parent);
        slot.transform.localPosition = position;
        slot.transform.localRotation = Quaternion.Euler(90, 0, 0);
        slot.transform.localScale = new Vector3(scale, scale, scale);
        slot.AddComponent<EmptyColumn>();
        Kit.Obj("Front", slot.transform).AddComponent<SpriteRenderer>().sprite = Kit.Sprite("empty_column");
    }

    static void BuildUI()
    {
        Transform canvas = Kit.UI("Canvas", null).transform;
        // The UI manager lives on the canvas object itself.
        Solitaire2UIManager ui = canvas.gameObject.AddComponent<Solitaire2UIManager>();

        GameObject baseElements = Kit.UI("BaseElements", canvas);
        ui.baseElements = baseElements;
        Kit.Btn("QuitBtn", baseElements.transform, ui.OnQuitBtnClicked);
        Kit.Btn("HelpBtn", baseElements.transform, ui.OnHelpBtnClicked);
        // The portrait buttons call the same handlers as the landscape pair.
        Kit.Btn("QuitBtnPortrait", baseElements.transform, ui.OnQuitBtnClicked, null, false);
        Kit.Btn("HelpBtnPortrait", baseElements.transform, ui.OnHelpBtnClicked, null, false);

        // The score label starts at "Score 0". The time and record labels start empty.
        ui.scoreTxt = Kit.Label("ScoreTxt", canvas, "Score 0");
        ui.timeTxt = Kit.Label("TimeTxt", canvas);
        ui.recordTxt = Kit.Label("RecordTxt", canvas);
        ui.newBestScoreTxt = Kit.Label("NewBestScoreTxt", canvas, "", false);
        // The victory and final-score labels are stored as GameObjects, not as labels.
        ui.victoryTxt = Kit.Label("VictoryTxt", canvas, "", false).gameObject;
        ui.finalScoreTxt = Kit.Label("FinalScoreTxt", canvas, "", false).gameObject;
        // The return button sits outside BaseElements, with the result labels.
        ui.returnBtn = Kit.Btn("ReturnBtn", canvas, ui.ReturnToMenu, null, false);

        ui.quitPanel = Kit.QuitPanel("QuitPanel", canvas, ui.ReturnToMenu, ui.CloseQuitPanel);

        GameObject help = Kit.UI("HelpPanel", canvas, false);
        ui.helpPanel = help;
        GameObject content = Kit.UI("HelpPanelContent", help.transform);
        ui.helpPanelContent = content;
        Kit.Label("SolitaireRules", content.transform);
        Kit.Label("RulesTxt", content.transform);
        Transform months = Kit.UI("Months", content.transform).transform;
        // Each Month value gets an image with the sprite "month_" plus its name, and a Text label
        // under it.
        foreach (Month m in Enum.GetValues(typeof(Month))) {
            Transform month = Kit.Img(m.ToString(), months, "month_" + m).transform;
            Kit.Label("Text", month);
        }
        // The close button is a child of the panel, not of the scrolling content.
        Kit.Btn("CloseHelpBtn", help.transform, ui.CloseHelpPanel);
    }
}
