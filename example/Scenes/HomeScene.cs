// The Home scene: the menu, the 48 level cards, options, feedback, rate popup, store and games-service buttons.
using UnityEngine;
using UnityEngine.UI;

public static class HomeScene
{
    // Placeholders: the game's store page and contact address are not known here.
    public const string StoreUrl = "market://details?id=YOUR_APP_ID";
    public const string ProblemUrl = "mailto:YOUR_SUPPORT_ADDRESS";

    public static void Build()
    {
        GameObject cam = Kit.MainCamera(1f);
        cam.transform.position = new Vector3(0, 1, -1.5f);
        HomeCamera homeCamera = cam.AddComponent<HomeCamera>();

        GameObject sound = Kit.Obj("SoundManager");
        sound.AddComponent<AudioSource>();
        Kit.FillClips(sound.AddComponent<KoiKoiSoundManager>());

        GameObject managers = Kit.Obj("Managers");
        HomeUIManager ui = managers.AddComponent<HomeUIManager>();
        HomeLevelManager levels = managers.AddComponent<HomeLevelManager>();
        GPGSConnection gpgs = managers.AddComponent<GPGSConnection>();
        Purchaser purchaser = managers.AddComponent<Purchaser>();
        ImgLangManager imgLang = managers.AddComponent<ImgLangManager>();
        FeedbackManager feedback = managers.AddComponent<FeedbackManager>();

        // Level cards, lying in rows of 8 below the camera.
        GameObject cards = Kit.Obj("LevelCards");
        levels.cardsLevel = new System.Collections.Generic.List<GameObject>();
        for (int i = 0; i < 48; i++) {
            GameObject card = Kit.Obj("Level" + (i + 1), cards.transform);
            card.transform.localPosition = new Vector3((i % 8) * 0.06f - 0.21f, 0, -1.5f - (i / 8) * 0.09f);
            card.transform.localRotation = Quaternion.Euler(90, 0, 0);
            card.transform.localScale = new Vector3(0.04f, 0.04f, 0.04f);
            GameObject front = Kit.Obj("Front", card.transform);
            front.AddComponent<SpriteRenderer>().sprite = Kit.Sprite("level_" + (i + 1));
            front.AddComponent<BoxCollider>().size = new Vector3(1f, 1.5f, 1f);
            levels.cardsLevel.Add(card);
        }
        levels.cardLevelParticle = Kit.Particles("CardLevelParticle");

        Transform canvas = Kit.UI("Canvas", null).transform;
        ui.homeCamera = homeCamera;
        ui.logoImg = Kit.Img("Logo", canvas, "logo").gameObject;

        GameObject main = Kit.UI("MainPanel", canvas);
        ui.mainPanel = main;
        ui.playKoiKoiBtn = MenuButton("PlayKoiKoiBtn", main.transform, ui.ChooseKoiKoi);
        ui.howToPlayKoiKoiBtn = MenuButton("HowToPlayBtn", main.transform, ui.StartHowToPlay);
        ui.multiplayerBtn = MenuButton("MultiplayerBtn", main.transform, ui.OnMultiplayerClicked);
        ui.koikoiChallengeBtn = Kit.Btn("ChallengeBtn", main.transform, ui.StartKoiKoiChallenge);
        ui.otherGamesBtn = MenuButton("OtherGamesBtn", main.transform, ui.ChooseOtherGames);
        imgLang.playBtnImg = ui.playKoiKoiBtn.GetComponent<Image>();
        imgLang.tutorialBtnImg = ui.howToPlayKoiKoiBtn.GetComponent<Image>();
        imgLang.playBtnEn = Kit.Sprite("play_en");
        imgLang.playBtnFr = Kit.Sprite("play_fr");
        imgLang.tutorialBtnEn = Kit.Sprite("tutorial_en");
        imgLang.tutorialBtnFr = Kit.Sprite("tutorial_fr");

        GameObject bottom = Kit.UI("BottomLine", canvas);
        ui.bottomLine = bottom;
        Kit.Btn("OptionsBtn", bottom.transform, ui.StartOptions);
        ui.removeAdsBtn = Kit.Btn("RemoveAdsBtn", bottom.transform, purchaser.BuyNoAds, null, false);
        gpgs.signInBtn = Kit.Btn("SignInBtn", bottom.transform, gpgs.Authenticate);
        gpgs.signOutBtn = Kit.Btn("SignOutBtn", bottom.transform, gpgs.LogOut, null, false);
        gpgs.achievementsBtn = Kit.Btn("AchievementsBtn", bottom.transform, gpgs.ShowAchievementsUI, null, false);
        gpgs.leaderboardsBtn = Kit.Btn("LeaderboardsBtn", bottom.transform, gpgs.ShowLeaderboardsUI, null, false);

        GameObject other = Kit.UI("OtherGamesPanel", canvas, false);
        ui.otherGamesPanel = other;
        ui.simpleSolitaireBtn = Kit.Btn("SolitaireBtn", other.transform, ui.StartSolitaire, "");
        ui.solitaireBtnTxt = ui.simpleSolitaireBtn.transform.Find("Text").GetComponent<Text>();
        ui.advancedSolitaireBtn = Kit.Btn("AdvancedSolitaireBtn", other.transform, ui.StartAdvancedSolitaire);
        Kit.Btn("SutdaBtn", other.transform, ui.StartSutda);
        Kit.Btn("BackBtn", other.transform, ui.ReturnToMenu);

        ui.returnBtn = Kit.Btn("ReturnBtn", canvas, ui.ReturnToMenu, null, false);
        ui.returnBtn2 = Kit.Btn("ReturnBtn2", canvas, ui.ReturnToMenu, null, false);
        ui.chooseALevelTxt = Kit.Label("ChooseALevelTxt", canvas, "", false).gameObject;
        ui.chooseALevelTxt2 = Kit.Label("ChooseALevelTxt2", canvas, "", false).gameObject;
        levels.levelSpecificities = Kit.UI("LevelSpecificities", canvas, false);
        Kit.Label("Text", levels.levelSpecificities.transform);

        BuildOptions(canvas, ui, feedback);

        ui.loadingPanel = Kit.UI("LoadingPanel", canvas, false);
        Kit.Label("Text", ui.loadingPanel.transform);
        for (int i = 1; i <= 5; i++)
            Kit.Img("Card" + i, ui.loadingPanel.transform, "loading_card_" + i);
        ui.loadingMultiplayerPanel = Kit.UI("LoadingMultiplayerPanel", canvas, false);
        Kit.Label("Text", ui.loadingMultiplayerPanel.transform, "Waiting for an opponent...");

        GameObject rate = Kit.UI("RatePopup", canvas, false);
        ui.ratePopup = rate;
        RatePopup ratePopup = rate.AddComponent<RatePopup>();
        Kit.Set(ratePopup, "text", Kit.Label("Text", rate.transform));
        Kit.Set(ratePopup, "rateBtnText", Kit.Btn("RateBtn", rate.transform, () => ratePopup.RateBtnClicked(StoreUrl), "").transform.Find("Text").GetComponent<Text>());
        Kit.Set(ratePopup, "noRateBtnText", Kit.Btn("NoRateBtn", rate.transform, ratePopup.NoRateBtnClicked, "").transform.Find("Text").GetComponent<Text>());

        ui.portraitIAPMessage = IapMessage("IAPMessagePortrait", canvas);
        ui.landscapeIAPMessage = IapMessage("IAPMessageLandscape", canvas);
    }

    // The menu buttons carry their Text themselves: Translate reads it while the menu may be hidden.
    static GameObject MenuButton(string name, Transform parent, UnityEngine.Events.UnityAction onClick)
    {
        GameObject go = Kit.Btn(name, parent, onClick);
        go.AddComponent<Text>();
        return go;
    }

    static void BuildOptions(Transform canvas, HomeUIManager ui, FeedbackManager feedback)
    {
        GameObject panel = Kit.UI("OptionsPanel", canvas, false);
        ui.optionsPanel = panel;
        OptionsUIManager options = panel.AddComponent<OptionsUIManager>();
        GameObject content = Kit.UI("OptionsContent", panel.transform);
        options.musicVolumeTxt = Kit.Label("MusicVolumeTxt", content.transform);
        options.musicSlider = Kit.UI("MusicSlider", content.transform).AddComponent<Slider>();
        options.musicSlider.onValueChanged.AddListener(options.MusicVolumeChange);
        options.soundVolumeTxt = Kit.Label("SoundVolumeTxt", content.transform);
        options.soundSlider = Kit.UI("SoundSlider", content.transform).AddComponent<Slider>();
        options.soundSlider.onValueChanged.AddListener(options.SoundVolumeChange);
        options.ambianceVolumeTxt = Kit.Label("AmbianceVolumeTxt", content.transform);
        options.ambianceSlider = Kit.UI("AmbianceSlider", content.transform).AddComponent<Slider>();
        options.ambianceSlider.onValueChanged.AddListener(options.AmbianceVolumeChange);
        options.langTxt = Kit.Label("LangTxt", content.transform);
        options.langDropdown = Kit.UI("LangDropdown", content.transform).AddComponent<Dropdown>();
        options.langDropdown.options.AddRange(new[] { "English", "Français" });
        options.langDropdown.onValueChanged.AddListener(options.LanguageChanged);
        Kit.Btn("OkBtn", content.transform, options.ValidateOptionsBtnClicked, "OK");
        Kit.Btn("WebsiteBtn", content.transform, options.OpenMinevanWebsite);
        Kit.Btn("FeedbackBtn", content.transform, feedback.ShowFeedbackPanel);

        Kit.Set(feedback, "optionsPanel", content);
        Kit.Set(feedback, "titleTxt", Kit.Label("FeedbackTitle", panel.transform, "", false).gameObject);
        Kit.Set(feedback, "likeBtn", Kit.Btn("LikeBtn", panel.transform, feedback.ShowLikeButtons, "", false));
        Kit.Set(feedback, "problemBtn", Kit.Btn("ProblemBtn", panel.transform, () => feedback.ShareURL(ProblemUrl), "", false));
        Kit.Set(feedback, "reviewGPBtn", Kit.Btn("ReviewBtn", panel.transform, () => feedback.ShareURL(StoreUrl), "", false));
        Kit.Set(feedback, "fbBtn", Kit.Btn("FbBtn", panel.transform,
            () => feedback.ShareURL("https://www.facebook.com/sharer/sharer.php?u=" + System.Uri.EscapeDataString(StoreUrl)), "", false));
        Kit.Set(feedback, "twitterBtn", Kit.Btn("TwitterBtn", panel.transform,
            () => feedback.ShareURL("https://twitter.com/intent/tweet?url=" + System.Uri.EscapeDataString(StoreUrl)), "", false));
        Kit.Set(feedback, "returnBtn", Kit.Btn("FeedbackReturnBtn", panel.transform, feedback.ReturnToOptions, null, false));
    }

    static GameObject IapMessage(string name, Transform canvas)
    {
        GameObject message = Kit.UI(name, canvas, false);
        message.AddComponent<Text>();
        Kit.Btn("OkBtn", message.transform, () => message.SetActive(false), "OK");
        return message;
    }
}
