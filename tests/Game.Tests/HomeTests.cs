/*
 * Drives the Home scene through text commands and checks the printed scene trees, the saved data
 * and the engine state. Each test starts the program with Play.Start on a folder from
 * Play.NewData. Starting again on the same folder acts as a relaunch, which is how the tests check
 * that volumes, language, the rate popup and sign-in are kept. Play.Run sends commands such as
 * click, set, key, wait and show, and returns what they printed. Assertions search that text for
 * object names, image and button tags, and quoted labels. Most tests end by asserting that
 * Engine.Exceptions is empty, so any exception logged during the run fails them.
 */
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class HomeTests
{
    [Fact]
    public void HomeOpensWithItsTranslatedMenu()
    {
        // The scene is started with seed 1 on a fresh folder, so it opens in English. Each menu
        // line is matched as name, image tag, button tag and quoted label, so a changed image or
        // label fails the match.
        Play.Start("Home", 1, Play.NewData());
        string menu = Play.Run("show Canvas");
        Assert.Contains("PlayKoiKoiBtn [image play_en] [button] \"Play\"", menu);
        Assert.Contains("HowToPlayBtn [image tutorial_en] [button] \"Tutorial\"", menu);
        Assert.Contains("MultiplayerBtn [button] \"Multiplayer\"", menu);
        Assert.Empty(UnityEngine.Engine.Exceptions);
    }

    /// <summary>A new run of the program: the games service starts signed out, as on a fresh launch.</summary>
    static string Start(string data)
    {
        return Play.Start("Home", 1, data);
    }

    /// <summary>
    /// Reads only the first AudioSource on the found object. SoundManager carries at least two
    /// sources, so the sound-effects volume is read by index below.
    /// </summary>
    static float Volume(string path) => Commands.Find(path).GetComponent<AudioSource>().volume;

    [Fact]
    public void SlidersSetTheVolumesAndKeepThem()
    {
        string data = Play.NewData();
        Start(data);
        // The sliders map to these sources: music to the Main Camera source, ambiance to
        // SoundManager's first source, and sound effects to its second.
        Play.Run("click OptionsBtn", "set MusicSlider 0.5", "set SoundSlider 0.75", "set AmbianceSlider 0.1");
        Assert.Equal(0.5f, Volume("Main Camera"));
        Assert.Equal(0.1f, Volume("SoundManager"));
        Assert.Equal(0.75f, Commands.Find("SoundManager").GetComponents<AudioSource>()[1].volume);

        // This relaunch on the same folder must bring the values back from saved data. For
        // example, 0.1 shows as "10%" in the label and as "0.10" on the slider.
        Start(data);
        string options = Play.Run("click OptionsBtn", "show OptionsContent");
        Assert.Contains("MusicVolumeTxt \"Music (50%)\"", options);
        Assert.Contains("SoundVolumeTxt \"Sound effects (75%)\"", options);
        Assert.Contains("AmbianceVolumeTxt \"Ambient sounds (10%)\"", options);
        Assert.Contains("AmbianceSlider [slider 0.10]", options);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void LanguageSwitchesHomeAndIsKept()
    {
        string data = Play.NewData();
        Start(data);
        // Dropdown index 1 selects French, and OK closes the options panel, so the panel is absent
        // from the printed Canvas.
        string fr = Play.Run("click OptionsBtn", "set LangDropdown 1", "click OkBtn", "show Canvas");
        Assert.Contains("PlayKoiKoiBtn [image play_fr] [button] \"Jouer\"", fr);
        Assert.Contains("HowToPlayBtn [image tutorial_fr] [button] \"Tutoriel\"", fr);
        Assert.DoesNotContain("OptionsPanel", fr);

        Start(data);
        // After the relaunch, the French choice still applies on the level choice screen,
        // including the coin line.
        fr = Play.Run("click PlayKoiKoiBtn", "wait 3", "click Level1", "show Canvas");
        Assert.Contains("ChooseALevelTxt \"Choisissez un niveau\"", fr);
        Assert.Contains("Vos pièces:30", fr);

        // Escape returns to the main menu first; there, index 0 restores English.
        string en = Play.Run("key Escape", "click OptionsBtn", "set LangDropdown 0", "click OkBtn", "show Canvas");
        Assert.Contains("PlayKoiKoiBtn [image play_en] [button] \"Play\"", en);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void FeedbackOpensItsLinksAndReturns()
    {
        Start(Play.NewData());
        // Feedback takes the place of the options content. Each link button prints the URL it
        // opens, and only its scheme or site prefix is checked.
        Play.Run("click OptionsBtn", "click FeedbackBtn");
        Assert.Contains("OpenURL: mailto:", Play.Run("click ProblemBtn"));
        // One second after the like answer, the review button shows and the options content is
        // gone.
        string shown = Play.Run("click LikeBtn", "wait 1", "show OptionsPanel");
        Assert.DoesNotContain("OptionsContent", shown);
        Assert.Contains("ReviewBtn", shown);
        Assert.Contains("OpenURL: market://", Play.Run("click ReviewBtn"));
        Assert.Contains("OpenURL: https://www.facebook.com/", Play.Run("click FbBtn"));
        Assert.Contains("OpenURL: https://twitter.com/", Play.Run("click TwitterBtn"));
        // The return button restores the options content (its sliders) and hides the feedback link
        // buttons.
        string back = Play.Run("click FeedbackReturnBtn", "show OptionsPanel");
        Assert.Contains("MusicSlider", back);
        Assert.DoesNotContain("FbBtn", back);
        Assert.Empty(Engine.Exceptions);
    }

    [Theory]
    [InlineData(5, true, "RateBtn", true)]
    [InlineData(5, true, "NoRateBtn", true)]
    [InlineData(4, true, null, false)]
    [InlineData(5, false, null, false)]
    public void RatePopupShowsOnceAfterAVictoryFromLevelSix(int level, bool victory, string answer, bool shown)
    {
        string data = Play.NewData();
        // Save writes under Application.persistentDataPath, so the path is pointed at the new
        // folder before the level and the last result are saved. The program is then started on
        // that same folder.
        Application.persistentDataPath = data;
        Save.SaveCurrentLevel(level);
        Save.SaveLastGameIsAVictory(victory);
        Start(data);
        string first = Play.Run("wait 2", "show Canvas");
        // The popup appears at level 5 after a victory, but neither at level 4 nor after a loss.
        Assert.Equal(shown, first.Contains("RatePopup"));
        if (answer != null) {
            Assert.Contains("\"Rate it\"", first);
            string clicked = Play.Run("click " + answer, "show Canvas");
            // Only the rate answer prints a market URL; both answers close the popup.
            Assert.Equal(answer == "RateBtn", clicked.Contains("OpenURL: market://"));
            Assert.DoesNotContain("RatePopup", clicked);
        }
        // On the next relaunch the popup must stay away, whether it was answered or never shown.
        Start(data);
        Assert.DoesNotContain("RatePopup", Play.Run("wait 2", "show Canvas"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void RemoveAdsIsAnsweredUnpaid()
    {
        Start(Play.NewData());
        // The purchase is answered with a declined payment. The failure reason is printed, the
        // button stays, and no purchase message or bought state follows.
        string bought = Play.Run("click RemoveAdsBtn", "wait 2", "show Canvas");
        Assert.Contains("payment declined", bought);
        Assert.Contains("PurchaseFailureReason {failure=PaymentDeclined}", bought);
        Assert.Contains("RemoveAdsBtn [button]", bought);
        Assert.DoesNotContain("IAPMessage", bought);
        Assert.False(Purchaser.NoAdsIsBought());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void SignInOutAndAutoSignIn()
    {
        string data = Play.NewData();
        Start(data);
        Assert.Contains("SignInBtn", Play.Run("show BottomLine"));
        // Signing in swaps the sign-in button for sign-out and adds the games buttons. Each of
        // those buttons prints the games UI it asks for.
        string signedIn = Play.Run("click SignInBtn", "show BottomLine");
        Assert.Contains("signed in as player", signedIn);
        Assert.DoesNotContain("SignInBtn", signedIn);
        Assert.Contains("SignOutBtn", signedIn);
        Assert.Contains("[games] achievements: ", Play.Run("click AchievementsBtn"));
        Assert.Contains("[games] leaderboards: ", Play.Run("click LeaderboardsBtn"));

        // A relaunch after signing in signs in again within 0.1 s of waiting. The games platform
        // instance is then the active social platform.
        Assert.Contains("signed in as player", Start(data) + Play.Run("wait 0.1"));
        Assert.Contains("SignOutBtn", Play.Run("show BottomLine"));
        Assert.Same(PlayGamesPlatform.Instance, Social.Active);
        string signedOut = Play.Run("click SignOutBtn", "show BottomLine");
        Assert.Contains("SignInBtn", signedOut);
        Assert.DoesNotContain("AchievementsBtn", signedOut);

        // After a sign-out, a relaunch stays signed out.
        Start(data);
        Assert.DoesNotContain("signed in", Play.Run("wait 0.1", "show BottomLine"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void BackAndMenuKeys()
    {
        Start(Play.NewData());
        // Escape from the level choice returns to the main panel and saves the "home" status.
        // Escape from other games does the same, Menu opens the options, and Escape closes them
        // again.
        string menu = Play.Run("click PlayKoiKoiBtn", "wait 3", "key Escape", "show Canvas");
        Assert.Contains("MainPanel", menu);
        Assert.DoesNotContain("ReturnBtn", menu);
        Assert.Equal("home", Save.Status());
        Assert.Contains("MainPanel", Play.Run("click OtherGamesBtn", "key Escape", "show Canvas"));
        Assert.Contains("OptionsContent", Play.Run("key Menu", "show Canvas"));
        menu = Play.Run("key Escape", "show Canvas");
        Assert.DoesNotContain("OptionsPanel", menu);
        Assert.Contains("MainPanel", menu);
        // Only Escape on the main panel, with nothing else open, asks the application to quit.
        Assert.False(Engine.QuitRequested);
        Assert.Contains("Application.Quit", Play.Run("key Escape"));
        Assert.True(Engine.QuitRequested);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheProgramEndingOnTheLevelChoiceOpensTheMenuNextTime()
    {
        string data = Play.NewData();
        // by quit, then at the end of the input
        foreach (string end in new[] { "quit", "" }) {
            Start(data);
            // Play.Input feeds the commands as program input, so the run ends on the level choice
            // either by "quit" or by the input running out. In both cases a quit must be
            // requested, and the next start must show the main menu rather than the level choice.
            Play.Input("click PlayKoiKoiBtn", "wait 2", end);
            Assert.True(Engine.QuitRequested);
            Start(data);
            Play.Run("wait 1");
            Assert.NotNull(Commands.Find("PlayKoiKoiBtn"));
            Assert.Null(Commands.Find("ChooseALevelTxt"));
        }
        Assert.Empty(Engine.Exceptions);
    }

    [Theory]
    [InlineData("KoiKoi", "PlayKoiKoiBtn", "wait 3", "Level1", "Level1", "wait 1.3")]
    [InlineData("KoiKoi", "HowToPlayBtn")]
    [InlineData("KoiKoiChallenge", "ChallengeBtn")]
    [InlineData("Solitaire", "OtherGamesBtn", "SolitaireBtn")]
    [InlineData("Solitaire2", "OtherGamesBtn", "AdvancedSolitaireBtn")]
    [InlineData("Sutda", "OtherGamesBtn", "SutdaBtn")]
    public void GameButtonsLoadTheirScene(string scene, params string[] steps)
    {
        Start(Play.NewData());
        // A step containing a space is sent as a full command; any other step is the name of a
        // button to click.
        foreach (string step in steps)
            Play.Run(step.Contains(" ") ? step : "click " + step);
        Assert.Contains("LoadingPanel", Play.Run("show Canvas"));
        // Loading begins at 0%, and half a second later the engine has switched to the expected
        // scene.
        Assert.Contains("Text \"Loading... / (0%)\"", Play.Run("show LoadingPanel"));
        Play.Run("wait 0.5");
        Assert.Equal(scene, Engine.SceneName);
    }
}
