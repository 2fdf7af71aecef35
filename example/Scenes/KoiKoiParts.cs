// The Koi-Koi scenes' shared parts: deck, table, players with their zones, the yaku animation, the yaku
// dialog, the help, score and choose-a-card panels, the sound and particles managers, and Game(), which
// builds a whole level table (KoiKoi scene) and returns its key objects for the scenes built on it.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class KoiKoiParts
{
    /// <summary>The key objects of a Koi-Koi table, for the scenes that add to it.</summary>
    public class Table
    {
        public KoiKoiController controller;
        public KoiKoiUIManager ui;
        public Transform canvas;
        public GameObject uiBase;
    }

    public static Deck Deck(string name, IEnumerable<int> ids, Vector3 position)
    {
        Deck deck = Kit.Obj<Deck>(name);
        deck.gameObject.AddComponent<DeckView>();
        deck.transform.position = position;
        deck.cardsPrefab = Kit.CardPrefabs(ids);
        return deck;
    }

    public static Ba Ba(string name, Vector3 position)
    {
        Ba ba = Kit.Obj<Ba>(name);
        ba.gameObject.AddComponent<BaView>();
        ba.transform.position = position;
        return ba;
    }

    /// <summary>A capture zone (CardStack with PlayerZoneView); build it before the controller, whose Start clears it.</summary>
    public static CardStack Zone(string name, Vector3 position)
    {
        CardStack zone = Kit.Obj<PlayerZoneView>(name).GetComponent<CardStack>();
        zone.transform.position = position;
        return zone;
    }

    public static T Player<T>(string name, Vector3 position, CardStack zone, bool isComputer) where T : Player
    {
        T player = Kit.Obj<T>(name);
        player.transform.position = position;
        player.playerZone = zone;
        player.isComputer = isComputer;
        return player;
    }

    /// <summary>The yaku animations: a background with Chopsticks, one object per yaku with Points and its Card images, and hiki.</summary>
    public static void YakuAnimation(KoiKoiYakuAnimationService s, Transform canvas, GameObject uiBase, bool challenge)
    {
        Transform root = Kit.UI("YakuAnimation", canvas).transform;
        s.background = Kit.Img("YakuBackground", root, "yaku_background", false).gameObject;
        Kit.Img("Chopsticks", s.background.transform, "chopsticks");
        s.kasu = YakuObject("Kasu", root, 25, challenge);
        s.tanzaku = YakuObject("Tanzaku", root, 10, challenge);
        s.tane = YakuObject("Tane", root, 9, challenge);
        s.aotan = YakuObject("Aotan", root, 0, challenge);
        s.akatan = YakuObject("Akatan", root, 0, challenge);
        s.inoShikaCho = YakuObject("InoShikaCho", root, 0, challenge);
        s.tsukimiDeIppai = YakuObject("TsukimiDeIppai", root, 0, challenge);
        s.hanamiDeIppai = YakuObject("HanamiDeIppai", root, 0, challenge);
        s.goko = YakuObject("Goko", root, 0, challenge);
        s.ameShiko = YakuObject("AmeShiko", root, 4, challenge);
        s.shiko = YakuObject("Shiko", root, 0, challenge);
        s.sanko = YakuObject("Sanko", root, 3, challenge);
        s.hiki = Kit.UI("Hiki", root, false);
        Kit.Img("Title", s.hiki.transform, "hiki");
        for (int i = 1; i <= 4; i++)
            Kit.Img("Card" + i, s.hiki.transform, null, false);
        s.UIBaseElements = uiBase;
    }

    static GameObject YakuObject(string name, Transform parent, int cards, bool challenge)
    {
        GameObject go = Kit.UI(name, parent, false);
        Kit.Img("Title", go.transform, "yaku_" + name);
        Kit.Label("Points", go.transform);
        if (challenge) {
            Kit.Img("Narutomaki", go.transform, "narutomaki");
            Kit.Label("Narutomakis", go.transform);
        }
        for (int i = 1; i <= cards; i++)
            Kit.Img("Card" + i, go.transform, null, false);
        return go;
    }

    /// <summary>The yaku dialog: lines, points, bonus, view-cards, koi-koi and stop buttons.</summary>
    public static GameObject YakuDialog(Transform canvas, UnityAction koikoi, UnityAction stop, bool challenge)
    {
        GameObject dialog = Kit.UI("YakuDialog", canvas, false);
        Transform t = dialog.transform;
        Kit.Label("Explications", t);
        for (int i = 1; i <= 5; i++)
            Kit.Label("YakuTxt" + i, t);
        Kit.Label("Points", Kit.Img("Image", t, "score").transform);
        Kit.Label("BonusTxt", t, "Bonus x1");
        if (challenge)
            Kit.Label("Points", Kit.Img("Narutomakis", t, "narutomakis").transform);
        GameObject view = Kit.Btn("ViewCardsBtn", t, null, "");
        KoiKoiViewCardsBtn viewCards = view.AddComponent<KoiKoiViewCardsBtn>();
        Kit.Set(viewCards, "canvas", canvas);
        view.GetComponent<Button>().onClick.AddListener(viewCards.Click);
        Kit.Btn("KoiKoiBtn", t, koikoi, "Koi-Koi");
        Kit.Btn("StopBtn", t, stop, "Stop");
        return dialog;
    }

    /// <summary>The help panel (RulesTitle, close button) and its content: a child per yaku, per card type and per month.</summary>
    public static GameObject HelpPanel(Transform canvas, UnityAction close, out GameObject content)
    {
        GameObject panel = Kit.UI("HelpPanel", canvas, false);
        Kit.Label("RulesTitle", panel.transform);
        Kit.Btn("CloseBtn", panel.transform, close);
        content = Kit.UI("Content", panel.transform);
        Transform c = content.transform;
        Kit.Label("TextYaku", c);
        foreach (Yaku y in Enum.GetValues(typeof(Yaku)))
            Kit.Label("DescriptionTxt", Kit.Img(y.ToString(), c, "help_" + y).transform);
        Kit.Label("TextCardsByPoints", c);
        foreach (string type in new[] { "Brights", "Animals", "Ribbons", "Plains" }) {
            Transform row = Kit.Img(type, c, "help_" + type).transform;
            Kit.Label("NbCardsTxt", row);
            if (type != "Plains")
                Kit.Label("DescriptionTxt", row);
        }
        Transform sake = Kit.Img("Sake", c, "help_sake").transform;
        Kit.Label("SakeCardTxt", sake);
        Kit.Label("SakeDescriptionTxt", sake);
        Kit.Label("TextCardsByMonths", c);
        foreach (Month m in Enum.GetValues(typeof(Month)))
            Kit.Label("Text", Kit.Img(m.ToString(), c, "help_" + m).transform);
        return panel;
    }

    /// <summary>The end panel: CardImg, CardImgNew (hidden), ResultTxt and Button.</summary>
    public static GameObject ScorePanel(Transform canvas, UnityAction button)
    {
        GameObject panel = Kit.UI("ScorePanel", canvas, false);
        Kit.Img("CardImg", panel.transform);
        Kit.Img("CardImgNew", panel.transform).enabled = false;
        Kit.Label("ResultTxt", panel.transform);
        Kit.Btn("Button", panel.transform, button, "OK");
        return panel;
    }

    /// <summary>The choose-a-card panel: Card1 and Card2 buttons and its Text.</summary>
    public static GameObject ChooseACardPanel(Transform canvas, UnityAction<int> chosen)
    {
        GameObject panel = Kit.UI("ChooseACardPanel", canvas, false);
        Kit.Btn("Card1", panel.transform, () => chosen(1));
        Kit.Btn("Card2", panel.transform, () => chosen(2));
        Kit.Label("Text", panel.transform);
        return panel;
    }

    public static KoiKoiSoundManager Sound()
    {
        GameObject go = Kit.Obj("SoundManager");
        go.AddComponent<AudioSource>();
        KoiKoiSoundManager sound = go.AddComponent<KoiKoiSoundManager>();
        Kit.FillClips(sound);
        return sound;
    }

    public static KoiKoiParticlesManager Particles()
    {
        KoiKoiParticlesManager particles = Kit.Obj<KoiKoiParticlesManager>("ParticlesManager");
        Kit.FillParticles(particles);
        return particles;
    }

    /// <summary>
    /// A level table: camera, zones, controller (with services and yaku animation), deck, table, the human
    /// (players[0]) and the AI (players[1]), the UI manager and its canvas, sound, particles, achievements, ads.
    /// </summary>
    public static Table Game(IEnumerable<int> deckOrder, bool challenge)
    {
        Kit.MainCamera(50f);
        // Zones first: their view's Start must run before the controller's (the first round clears them).
        CardStack playerZone = Zone("PlayerZone", new Vector3(-80, 0, -30));
        CardStack opponentZone = Zone("OpponentZone", new Vector3(-80, 0, 40));

        // The achievements before the controller: on koi-koi or stop they must see the player who answered,
        // before the controller passes the turn.
        KoiKoiAchievementsManager achievements = Kit.Obj<KoiKoiAchievementsManager>("AchievementsManager");
        GameObject gc = Kit.Obj("GameController");
        KoiKoiController controller = gc.AddComponent<KoiKoiController>();
        KoiKoiServiceContainer container = gc.AddComponent<KoiKoiServiceContainer>();
        KoiKoiYakuAnimationService animation = gc.AddComponent<KoiKoiYakuAnimationService>();

        controller.deck = Deck("Deck", deckOrder, new Vector3(-50, 0, 5));
        controller.ba = Ba("Ba", new Vector3(-25, 0, -5));
        Player human = Player<Player>("Player", new Vector3(25, 0, -40), playerZone, false);
        Player ai = Player<Player>("Opponent", new Vector3(25, 0, 40), opponentZone, true);
        controller.players = new[] { human, ai };

        KoiKoiUIManager ui = Kit.Obj<KoiKoiUIManager>("UIManager");
        ui.controller = controller;
        KoiKoiIA ia = ai.gameObject.AddComponent<KoiKoiIA>();
        ia.ba = controller.ba;
        ia.uiManager = ui;
        ia.opponent = human;

        Transform canvas = Kit.UI("Canvas", null).transform;
        GameObject uiBase = Kit.UI("UIBaseElements", canvas);
        Transform b = uiBase.transform;
        ui.UIBaseElements = uiBase;
        ui.levelTxt = Kit.Label("LevelTxt", b);
        ui.roundTxt = Kit.Label("RoundTxt", b);
        ui.bonusTxt = Kit.Label("BonusTxt", b, "Bonus x1");
        ui.yakuTxt = Kit.Label("YakuTxt", b);
        ui.playerCoinsPanel = Kit.UI("PlayerCoinsPanel", b);
        Kit.Img("Ruban", ui.playerCoinsPanel.transform, "ribbon");
        ui.playerCoinsTxt = Kit.Label("PlayerCoinsTxt", ui.playerCoinsPanel.transform);
        ui.opponentCoinsTxt = Kit.Label("OpponentCoinsTxt", Kit.UI("OpponentCoinsPanel", b).transform);
        Kit.Btn("QuitBtn", b, ui.OnQuitBtnClicked);
        Kit.Btn("HelpBtn", b, ui.OnHelpBtnClicked);
        container.oyaMonthPlayerTxt = Kit.Label("OyaMonthPlayerTxt", canvas, "", false);
        container.oyaMonthOpponentTxt = Kit.Label("OyaMonthOpponentTxt", canvas, "", false);

        ui.yourTurnPanel = Kit.UI("YourTurnPanel", canvas, false);
        Kit.Label("YourTurnTxt", ui.yourTurnPanel.transform);
        ui.yakuDialog = YakuDialog(canvas, ui.KoiKoi, ui.Stop, challenge);
        ui.koikoiPanel = Kit.Img("KoiKoiPanel", canvas, "koikoi", false).gameObject;
        ui.stopPanel = Kit.Img("StopPanel", canvas, "stop", false).gameObject;
        ui.chooseACardPanel = ChooseACardPanel(canvas, ui.CardSelected);
        ui.helpPanel = HelpPanel(canvas, ui.CloseHelpPanel, out ui.helpPanelContent);
        ui.quitPanel = Kit.QuitPanel("QuitPanel", canvas, ui.ReturnToMenu, ui.CloseQuitPanel);
        ui.scorePanel = ScorePanel(canvas, ui.ReturnToMenu);
        ui.cardsLevel = new List<GameObject>();
        for (int i = 1; i <= 48; i++) {
            GameObject level = Kit.Obj("Level" + i);
            Kit.Obj("Front", level.transform).AddComponent<SpriteRenderer>().sprite = Kit.Sprite("level_" + i);
            ui.cardsLevel.Add(Engine.MakeAsset(level));
        }
        YakuAnimation(animation, canvas, uiBase, challenge);

        Sound();
        Particles();
        achievements.controller = controller;
        Kit.Obj<UnityAds>("Ads");
        return new Table { controller = controller, ui = ui, canvas = canvas, uiBase = uiBase };
    }
}
