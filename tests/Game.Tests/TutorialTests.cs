/*
 * Drives the KoiKoi tutorial in a test harness, checking that its popups appear in order, that
 * only the cards they ask for can be played, and that later rounds play like a normal level. Popup
 * reads which numbered popup is active. WaitUntil advances game time while recording popup
 * changes. Follow walks a range of popups and does what each one asks. PlayOn plays a simple
 * strategy until a condition holds. Every helper reads the controller singleton, so a scene must
 * be started first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class TutorialTests
{
    static KoiKoiController Controller => KoiKoiController.instance;
    static Player Human => Controller.players[0];

    /// <summary>The popup shown (0: none).</summary>
    static int Popup()
    {
        Transform panel = Controller.tutorialPanel.transform;
        // Scans popups 1 to 24 in order, so if several were active the lowest number would be
        // returned.
        for (int i = 1; i <= 24; i++)
            if (panel.Find("Tutorial" + i).gameObject.activeInHierarchy)
                return i;
        return 0;
    }

    static void WaitUntil(Func<bool> done, List<int> seen = null)
    {
        // Allows at most 241 quarter-second waits, about a minute of game time, before the final
        // assert decides.
        for (int i = 0; i <= 240; i++) {
            int p = Popup();
            // Records a popup only when it differs from the last one recorded, and never records
            // 0; polls of 3, 3, 0, 4 give [3, 4].
            if (seen != null && p != 0 && (seen.Count == 0 || seen[seen.Count - 1] != p))
                seen.Add(p);
            if (done())
                break;
            Play.Run("wait 0.25");
        }
        // Rechecks the condition, so a timeout fails the test instead of returning quietly.
        Assert.True(done());
    }

    /// <summary>Starts the KoiKoi scene as the tutorial, in a new data folder.</summary>
    static void StartTutorial(int seed)
    {
        string data = Play.NewData();
        // Points saves at the new folder before the tutorial flag is written, so the flag lands
        // there and not in a folder shared with other tests.
        Application.persistentDataPath = data;
        Save.SaveIsTutorial(true);
        Play.Start("KoiKoi", seed, data);
    }

    /// <summary>
    /// The tests treat two clicks on the same hand card as playing it.
    /// </summary>
    static void PlayTwice(Card card) => Play.Run("click Player/Card" + card.Id, "click Player/Card" + card.Id);

    /// <summary>Waits for each popup from..to, checks what show prints of it and does what it asks; with
    /// clickAll it also clicks the popups that ask for a card, and plays at popup 20 with no click on it.</summary>
    static void Follow(int from, int to, List<int> seen, bool clickAll = false)
    {
        for (int n = from; n <= to; n++) {
            WaitUntil(() => Popup() == n, seen);
            Assert.Contains("  Tutorial" + n + " [image tutorial_popup]\n    Txt \"" + Lang.Str("tutorial_" + n) + "\"", Play.Run("show TutorialPanel"));
            // By default popups 9, 10, 13, 15 and 16 get no click: 9 and 10 are answered with card
            // 28, 15 and 16 with card 24. With clickAll every popup but 20 is clicked.
            if (clickAll ? n != 20 : n != 9 && n != 10 && n != 13 && n != 15 && n != 16)
                Play.Run("click Tutorial" + n);
            if (n == 9 || n == 10)
                Play.Run("click Player/Card28");
            else if (n == 15 || n == 16)
                Play.Run("click Player/Card24");
            if (n == 12) {
                // Popup 12 leads to a card choice, and the first offered card is picked.
                WaitUntil(() => Shown("ChooseACardPanel"), seen);
                Play.Run("click ChooseACardPanel/Card1");
            } else if (n == 20)
                PlayTwice(Human.Hand.Cards.Single(c => Controller.ba.HasMonthCard(c.Month)));
            else if (n == 21)
                Assert.Equal("7", Text("YakuDialog/Image/Points"));
        }
    }

    /// <summary>Until done: plays the hand card that takes the most, picks the first card offered, and
    /// runs check at each step; no popup shows.</summary>
    static void PlayOn(Func<bool> done, Action check)
    {
        // The 3000-step cap turns a stuck game into a failed assert rather than a hang.
        for (int i = 0; i < 3000 && !done(); i++) {
            Assert.Equal(0, Popup());
            check();
            if (Shown("ChooseACardPanel"))
                Play.Run("click ChooseACardPanel/Card1");
            else if (Human.MustPlay && !Shown("YakuDialog") && !Shown("StopPanel") && !Shown("KoiKoiPanel"))
                PlayTwice(Human.Hand.Cards.OrderByDescending(c => Controller.ba.MonthCards(c.Month).Sum(b => b.Points)).First());
            else
                Play.Run("wait 0.5");
        }
        Assert.True(done());
    }

    [Fact]
    public void TheTutorialFromHomeShowsItsTwentyFourPopupsInTurnThenRoundsTwoAndThreePlayOn()
    {
        Play.Start("Home", 1, Play.NewData());
        Play.Run("click HowToPlayBtn", "wait 3");
        Assert.Equal("KoiKoi", Engine.SceneName);
        List<int> seen = new List<int>();
        Follow(1, 24, seen);
        Assert.Equal(Enumerable.Range(1, 24), seen);
        Assert.Equal("Tutorial", Text("LevelTxt"));

        // Koi-koi, as popup 22 tells; the hand plays out with no other yaku and the round ends.
        Play.Run("click KoiKoiBtn");
        PlayOn(() => Text("RoundTxt") == "2/3", () => Assert.False(Shown("YakuDialog")));
        Assert.Null(Controller.Tutorial);
        Assert.False(Controller.deck.isTutorial);
        Assert.Equal(new[] { 30, 30 }, Controller.players.Select(p => p.Coins));
        Assert.Same(Human, Controller.LastWinner);
        Assert.Equal("Tutorial", Text("LevelTxt"));

        // Rounds 2 and 3 are dealt from a shuffled deck and play like a level's, with no popup.
        WaitUntil(() => Human.Hand.Cards.Count == 8);
        // Even indices 0 to 14 of the tutorial deck give eight ids, compared in order with the new
        // hand to show it was not dealt from that deck.
        Assert.NotEqual(KoiKoiScene.TutorialDeck.Where((id, i) => i < 16 && i % 2 == 0), Human.Hand.Cards.Select(c => c.Id));
        PlayOn(() => Shown("ScorePanel"), () => {
            // Stops whenever a yaku offers it, so rounds end without koi-koi.
            if (Shown("YakuDialog/StopBtn"))
                Play.Run("click StopBtn", "wait 2.5");
        });
        Play.Run("wait 6");
        Assert.True(Shown("ScorePanel"));
        Assert.Equal("3/3", Text("RoundTxt"));
        // The coin total stays at 60 across all three rounds.
        Assert.Equal(60, Controller.players.Sum(p => p.Coins));
        Assert.Equal(0, Save.CurrentLevel());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void OnlyTheCardsThePopupsAskForArePlayedAndTheHelpAndQuitPanelsHideThePopups()
    {
        StartTutorial(2);
        Follow(1, 8, null);
        WaitUntil(() => Popup() == 9);
        Card first = Human.Hand.Cards[0];
        // Card 28 is what popup 9 asks for, so playing another card must be refused.
        Assert.NotEqual(28, first.Id);
        PlayTwice(first);
        Play.Run("wait 2");
        Assert.Equal(9, Popup());
        // The card staying in hand shows the play was rejected.
        Assert.Contains(first, Human.Hand.Cards);

        Play.Run("click HelpBtn");
        // Opening help or quit hides the popups, and closing either panel restores popup 9.
        Assert.False(Shown("TutorialPanel"));
        Play.Run("click HelpPanel/CloseBtn");
        Assert.True(Shown("TutorialPanel/Tutorial9"));
        Play.Run("click QuitBtn");
        Assert.False(Shown("TutorialPanel"));
        Play.Run("click QuitPanel/ButtonNo");
        Assert.True(Shown("TutorialPanel/Tutorial9"));

        Follow(9, 14, null);
        WaitUntil(() => Popup() == 15);
        PlayTwice(first);
        Play.Run("wait 2");
        Assert.Equal(15, Popup());
        Assert.Contains(first, Human.Hand.Cards);
        Follow(15, 17, null);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ClickingThePopupsThatAskForACardOrPlayingAtPopup20WithoutAClickSkipsNoPopup()
    {
        StartTutorial(3);
        List<int> seen = new List<int>();
        // Clicking every popup must still show all 24 in turn.
        Follow(1, 24, seen, true);
        Assert.Equal(Enumerable.Range(1, 24), seen);
        Assert.Empty(Engine.Exceptions);
    }
}
