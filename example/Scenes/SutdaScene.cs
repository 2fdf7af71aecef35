// The Sutda (Seotda) scene: the 20-card deck, you and three AI players, the pot, the action, combinations,
// message, bonus, help and quit panels, and the sound and achievements managers.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class SutdaScene
{
    /// <summary>
    /// These are the 18 texts for the combinations panel, indexed 0 to 17; the loop in Build names
    /// each label by its index.
    /// </summary>
    static readonly string[] Combinations = {
        "0 to 9: last digit of the two months' sum", "April + June", "January + September", "January + October",
        "April + October", "January + April", "January + February", "Pair of January", "Pair of February",
        "Pair of March", "Pair of April", "Pair of May", "Pair of June", "Pair of July", "Pair of August",
        "Pair of September", "Pair of October", "March and August brights (38 gwang-ttaeng)" };

    public static void Build()
    {
        Kit.MainCamera();

        // Created before the players, so that their 1000 starting coins come in silence.
        SeotdaController controller = Kit.Obj<SeotdaController>("SeotdaController");
        // The deck is a child of the Table object, and isSeotda is set before any cards are made.
        GameObject table = Kit.Obj("Table");
        controller.deck = Kit.Obj<Deck>("Deck", table.transform);
        controller.deck.gameObject.AddComponent<DeckView>();
        controller.deck.isSeotda = true;
        // For each month value 0 to 9 the loop takes the first two of its four ids: 0 and 1, then
        // 4 and 5, up to 36 and 37. That makes the 20-card deck.
        List<int> ids = new List<int>();
        for (int month = 0; month < 10; month++)
            ids.AddRange(new[] { month * 4, month * 4 + 1 });
        controller.deck.cardsPrefab = Kit.CardPrefabs(ids);
        // Only the cards' sprites are ever seen, on the players' UI: the cards themselves stay hidden.
        foreach (GameObject prefab in controller.deck.cardsPrefab)
            prefab.SetActive(false);

        GameObject canvasGo = Kit.UI("Canvas", null);
        Transform canvas = canvasGo.transform;
        // As in the other scenes, the UI manager sits on the canvas object.
        SeotdaUIManager ui = canvasGo.AddComponent<SeotdaUIManager>();

        GameObject pot = Kit.UI("Pot", canvas);
        // The pot's coin count starts at "0", and its Coins child holds the coins.
        Kit.Label("CoinsTxt", pot.transform, "0");
        Kit.UI("Coins", pot.transform);
        ui.pot = pot;

        // You at the bottom, the AIs to the left, the top and the right, in turn order.
        Vector3[] places = { new Vector3(0, -250, 0), new Vector3(-450, 0, 0), new Vector3(0, 250, 0), new Vector3(450, 0, 0) };
        // Each player is parented to Table and paired with its own PlayerUI. Only index 0 is
        // marked as the real player.
        controller.players = new List<SeotdaPlayer>();
        for (int i = 0; i < places.Length; i++) {
            SeotdaPlayer player = Kit.Obj<SeotdaPlayer>("Player" + i, table.transform);
            player.isRealPlayer = i == 0;
            player.playerUI = PlayerUI("PlayerUI" + i, canvas, places[i]);
            controller.players.Add(player);
        }
        SeotdaPlayer you = controller.players[0];

        // These are six coin prefabs, each built once by Coins and kept on the UI manager.
        ui.coinPrefab = Coins("Coin");
        ui.coins3Prefab = Coins("Coins3");
        ui.coins5Prefab = Coins("Coins5");
        ui.coins10Prefab = Coins("Coins10");
        ui.coins10Prefab2 = Coins("Coins10b");
        ui.coins10Prefab3 = Coins("Coins10c");

        ui.actionPanel = Kit.UI("ActionPanel", canvas, false);
        // All three action buttons capture you, so they always act for player 0. Their labels are
        // empty.
        Kit.Btn("FollowBtn", ui.actionPanel.transform, () => ui.Follow(you), "");
        Kit.Btn("GiveUpBtn", ui.actionPanel.transform, () => ui.GiveUp(you), "");
        Kit.Btn("OutbidBtn", ui.actionPanel.transform, () => ui.Outbid(you), "");

        ui.combinationsBtn = Kit.Btn("CombinationsBtn", canvas, ui.ShowCombinationsClicked, "");
        ui.combinationsPanel = Kit.UI("CombinationsPanel", canvas, false);
        Kit.Btn("Button", ui.combinationsPanel.transform, ui.HideCombinationsClicked, "");
        // The loop counts down from 17 to 0, so "Text (17)" is created first. Each label holds the
        // text at its own index, for example "Text (0)" holds the digit rule.
        for (int n = 17; n >= 0; n--)
            Kit.Label("Text (" + n + ")", ui.combinationsPanel.transform, Combinations[n]);

        Kit.Btn("QuitBtn", canvas, ui.OnQuitBtnClicked);
        Kit.Btn("HelpBtn", canvas, ui.OnHelpBtnClicked);
        ui.messagePanel = Kit.UI("MessagePanel", canvas, false);
        Kit.Label("Text", ui.messagePanel.transform);
        ui.bonusPanel = Kit.UI("BonusPanel", canvas, false);
        Kit.Img("Card1", ui.bonusPanel.transform);
        Kit.Img("Card2", ui.bonusPanel.transform);
        Kit.Label("BonusValueTxt", ui.bonusPanel.transform);
        Kit.Label("BonusCoinsTxt", ui.bonusPanel.transform);
        ui.helpPanel = Kit.UI("HelpPanel", canvas, false);
        ui.helpPanelContent = Kit.UI("HelpContent", ui.helpPanel.transform);
        Kit.Label("SutdaRules", ui.helpPanelContent.transform);
        Kit.Label("RulesTxt", ui.helpPanelContent.transform);
        Kit.Btn("CloseBtn", ui.helpPanel.transform, ui.CloseHelpPanel);
        ui.quitPanel = Kit.QuitPanel("QuitPanel", canvas, ui.ReturnToMenu, ui.CloseQuitPanel);
        ui.endMessageTxt = Kit.Label("EndMessageTxt", canvas, "", false).gameObject;
        // The end screen's return button and the quit panel's confirm both call ui.ReturnToMenu.
        ui.returnBtn = Kit.Btn("ReturnBtn", canvas, ui.ReturnToMenu, null, false);

        GameObject sound = Kit.Obj("SeotdaSoundManager");
        sound.AddComponent<AudioSource>();
        SeotdaSoundManager soundManager = sound.AddComponent<SeotdaSoundManager>();
        Kit.FillClips(soundManager);
        // new List copies the list. The sound manager shares the same SeotdaPlayer objects, but
        // later changes to controller.players do not reach it.
        soundManager.players = new List<SeotdaPlayer>(controller.players);

        Kit.Obj<SutdaAchievementsManager>("SutdaAchievementsManager");
        Kit.Obj<UnityAds>("UnityAds");
    }

    /// <summary>
    /// Each player's UI is a root under the canvas at its seat. It holds a panel with coins, bid
    /// and name, two face-down card images with a Value label each, an Action box and a
    /// FloatingMessage label.
    /// </summary>
    static GameObject PlayerUI(string name, Transform canvas, Vector3 place)
    {
        GameObject playerUI = Kit.UI(name, canvas);
        playerUI.transform.localPosition = place;
        Transform panel = Kit.Img("Panel", playerUI.transform).transform;
        Kit.Img("Coins", panel, "coin");
        Kit.Label("CoinsTxt", panel);
        Kit.Label("BidTxt", panel);
        Kit.Label("NameTxt", panel);
        for (int i = 1; i <= 2; i++)
            Kit.Label("Value", Kit.Img("Card" + i, playerUI.transform, "card_back").transform, "", false);
        Kit.Label("ActionTxt", Kit.UI("Action", playerUI.transform, false).transform);
        Kit.Label("FloatingMessage", playerUI.transform, "", false).gameObject.AddComponent<FloatingMessage>();
        return playerUI;
    }

    static GameObject Coins(string name)
    {
        // The image is created with no parent, and its sprite is the name in lower case:
        // "Coins10b" gives "coins10b". It then goes through Engine.MakeAsset, as the level cards
        // do in KoiKoiParts.Game.
        return Engine.MakeAsset(Kit.Img(name, null, name.ToLowerInvariant()).gameObject);
    }
}
