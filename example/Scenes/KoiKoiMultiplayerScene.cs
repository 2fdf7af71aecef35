// The KoiKoiMultiplayer scene: an online match between two copies of the program (the local player at
// the bottom, the remote one at the top), on the table parts of KoiKoiParts. No AI and no
// KoiKoiAchievementsManager (it reads the level controller); the match calls its achievements itself.
using UnityEngine;

public static class KoiKoiMultiplayerScene
{
    /// <summary>
    /// Build creates the two capture zones before the GameController, the order KoiKoiParts.Zone
    /// asks for. It then hangs the controller, the service container and the yaku animation service
    /// on that one object. The deck, the table, both players and the UI are wired into those
    /// components, so no later lookup is needed.
    /// </summary>
    public static void Build()
    {
        Kit.MainCamera(50f);
        CardStack playerZone = KoiKoiParts.Zone("PlayerZone", new Vector3(-80, 0, -30));
        CardStack opponentZone = KoiKoiParts.Zone("OpponentZone", new Vector3(-80, 0, 40));

        GameObject gc = Kit.Obj("GameController");
        KoiKoiMultiplayerController controller = gc.AddComponent<KoiKoiMultiplayerController>();
        KoiKoiMultiplayerServiceContainer container = gc.AddComponent<KoiKoiMultiplayerServiceContainer>();
        KoiKoiYakuAnimationService animation = gc.AddComponent<KoiKoiYakuAnimationService>();

        // Kit.Range(48) gives the deck all 48 card ids. The single-player scenes pass their own
        // order through KoiKoiParts.Game instead.
        controller.deck = KoiKoiParts.Deck("Deck", Kit.Range(48), new Vector3(-50, 0, 5));
        controller.ba = KoiKoiParts.Ba("Ba", new Vector3(-25, 0, -5));
        // Both players are built with the local Player helper rather than KoiKoiParts.Player,
        // because they need the Hand and KoiKoiMultiplayerHandView components and have no
        // isComputer flag. Each hand and its zone share a side: z -40 with -30 here, 40 with 40
        // for the opponent.
        controller.player = Player("Player", new Vector3(25, 0, -40), playerZone);
        controller.opponent = Player("Opponent", new Vector3(25, 0, 40), opponentZone);

        // Unlike the level table, this UI manager also gets the player and opponent name labels
        // (playerNameTxt, opponentNameTxt) and an opponent-left panel.
        KoiKoiMultiplayerUIManager ui = Kit.Obj<KoiKoiMultiplayerUIManager>("UIManager");
        ui.controller = controller;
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
        ui.playerNameTxt = Kit.Label("PlayerNameTxt", ui.playerCoinsPanel.transform);
        ui.playerCoinsTxt = Kit.Label("PlayerCoinsTxt", ui.playerCoinsPanel.transform);
        Transform opponentPanel = Kit.UI("OpponentCoinsPanel", b).transform;
        ui.opponentNameTxt = Kit.Label("OpponentNameTxt", opponentPanel);
        ui.opponentCoinsTxt = Kit.Label("OpponentCoinsTxt", opponentPanel);
        Kit.Btn("QuitBtn", b, ui.OnQuitBtnClicked);
        Kit.Btn("HelpBtn", b, ui.OnHelpBtnClicked);
        // The oya-month texts belong to the service container, not the UI manager, and sit
        // directly under the canvas rather than under UIBaseElements.
        container.oyaMonthPlayerTxt = Kit.Label("OyaMonthPlayerTxt", canvas, "", false);
        container.oyaMonthOpponentTxt = Kit.Label("OyaMonthOpponentTxt", canvas, "", false);

        ui.yourTurnPanel = Kit.UI("YourTurnPanel", canvas, false);
        Kit.Label("YourTurnTxt", ui.yourTurnPanel.transform);
        // The challenge flag is false, so the dialog gets no narutomaki image. Its Koi-Koi and
        // Stop buttons call ui.KoiKoi and ui.Stop.
        ui.yakuDialog = KoiKoiParts.YakuDialog(canvas, ui.KoiKoi, ui.Stop, false);
        ui.koikoiPanel = Kit.Img("KoiKoiPanel", canvas, "koikoi", false).gameObject;
        ui.stopPanel = Kit.Img("StopPanel", canvas, "stop", false).gameObject;
        // The panel's two buttons call ui.CardSelected with 1 or 2.
        ui.chooseACardPanel = KoiKoiParts.ChooseACardPanel(canvas, ui.CardSelected);
        // The out argument stores the help content straight into ui.helpPanelContent.
        ui.helpPanel = KoiKoiParts.HelpPanel(canvas, ui.CloseHelpPanel, out ui.helpPanelContent);
        ui.quitPanel = Kit.QuitPanel("QuitPanel", canvas, ui.ReturnToMenu, ui.CloseQuitPanel);
        // The score panel's button and the quit panel's confirm both lead to ui.ReturnToMenu.
        ui.scorePanel = KoiKoiParts.ScorePanel(canvas, ui.ReturnToMenu);
        ui.opponentLeftPanel = Kit.UI("OpponentLeftPanel", canvas, false);
        Kit.Label("Text", ui.opponentLeftPanel.transform);
        // The challenge flag is false here too, so no yaku object gets narutomaki children. No
        // cardsLevel list is built, unlike in KoiKoiParts.Game.
        KoiKoiParts.YakuAnimation(animation, canvas, uiBase, false);

        KoiKoiParts.Sound();
        KoiKoiParts.Particles();
        Kit.Obj<UnityAds>("Ads");
    }

    // Hand first, then its view (whose CardStack must be the Hand), then the player.
    static KoiKoiMultiplayerPlayer Player(string name, Vector3 position, CardStack zone)
    {
        GameObject go = Kit.Obj(name);
        go.transform.position = position;
        go.AddComponent<Hand>();
        go.AddComponent<KoiKoiMultiplayerHandView>();
        KoiKoiMultiplayerPlayer player = go.AddComponent<KoiKoiMultiplayerPlayer>();
        // The zone comes from Build, where it was created before the controller.
        player.playerZone = zone;
        return player;
    }
}
