/*
 * Plays the KoiKoi scene through the same command driver. Games are reached either from Home or by
 * starting the scene directly on a folder whose save holds a level. Data prepares that folder and
 * OpenLevel1 opens level 1 from Home. BestCard and PlayToEnd play the human side by a fixed rule
 * until the score panel shows. Order builds a fixed card order that a replaced SceneBuilder hands
 * to KoiKoiParts.Game, so deals can be chosen exactly. State is read through
 * KoiKoiController.instance, and UI text through the statically imported Play.Text and Play.Shown.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;
using static Play;

public class KoiKoiTests
{
    /// <summary>
    /// Read on each use, so it refers to the controller of the scene currently loaded.
    /// </summary>
    static KoiKoiController Controller => KoiKoiController.instance;

    /// <summary>A new data folder whose save file holds the level played (also the current level).</summary>
    static string Data(int level)
    {
        string data = Play.NewData();
        // Save writes under this path, so it must be set before the two saves below.
        Application.persistentDataPath = data;
        Save.SaveCurrentLevel(level);
        Save.SaveLevelPlayed(level);
        return data;
    }

    static string OpenLevel1(int seed, string data)
    {
        Play.Start("Home", seed, data);
        // Level1 is clicked twice, a second apart, and the game scene then gets 3 s to load and
        // deal.
        return Play.Run("click PlayKoiKoiBtn", "wait 3", "click Level1", "wait 1", "click Level1", "wait 3");
    }

    /// <summary>The human's hand card that takes the most from the table, else the one worth least.</summary>
    internal static Card BestCard()
    {
        Ba ba = Controller.ba;
        // Each hand card is scored as 100 times the points of the table cards of its month, plus
        // its own points if the table holds its month, or minus them if not. Example: a 20-point
        // card whose month shows a 10 and a 1 on the table scores 1100 + 20 = 1120. An unmatched
        // 1-point card scores -1, so with no match at all the cheapest card wins. Ties keep hand
        // order.
        return Controller.players[0].Hand.Cards.OrderByDescending(c => ba.MonthCards(c.Month).Sum(b => b.Points) * 100
            + (ba.HasMonthCard(c.Month) ? c.Points : -c.Points)).First();
    }

    // The human plays the hand card that takes the most, picks the first table card offered, looks at its
    // cards from the first yaku dialog, calls koi-koi on its first yaku and stops on the next ones.
    static string PlayToEnd()
    {
        string log = "";
        bool koikoi = false;
        // The loop ends when the score panel shows, or after 5000 steps if it never does. Each
        // step answers whichever prompt is on screen.
        for (int i = 0; i < 5000 && !Shown("ScorePanel"); i++) {
            if (Shown("ChooseACardPanel"))
                log += Play.Run("click ChooseACardPanel/Card1");
            else if (Shown("YakuDialog/StopBtn")) {
                if (!koikoi) {
                    Play.Run("click YakuDialog/ViewCardsBtn");
                    Assert.False(Shown("YakuDialog"));
                    Assert.Equal("OK", Text("Canvas/ViewCardsBtn/Text"));
                    Play.Run("click Canvas/ViewCardsBtn");
                    Assert.True(Shown("YakuDialog/ViewCardsBtn"));
                }
                // The first own yaku is answered koi-koi and every later one stop, so the human
                // answers koi-koi at most once.
                log += Play.Run(koikoi ? "click StopBtn" : "click KoiKoiBtn", "wait 2.5");
                if (!koikoi)
                    Assert.NotEqual("Bonus x1", Text("BonusTxt"));
                koikoi = true;
            } else if (Controller.players[0].MustPlay && !Shown("YakuDialog") && !Shown("StopPanel") && !Shown("KoiKoiPanel")) {
                Card best = BestCard();
                log += Play.Run("click Player/Card" + best.Id, "click Player/Card" + best.Id);
            } else
                log += Play.Run("wait 0.5");
        }
        // Waits a further 6 s after the score panel shows before returning the collected output.
        return log + Play.Run("wait 6");
    }

    [Fact]
    public void LevelOneChosenAtHomePlaysToVictoryAndOpensLevelTwo()
    {
        string data = Play.NewData();
        OpenLevel1(5, data);
        Assert.Equal("KoiKoi", Engine.SceneName);
        Assert.Equal("Level 1", Text("LevelTxt"));
        string log = PlayToEnd();

        Assert.Equal("Victory!", Text("ScorePanel/ResultTxt"));
        Player human = Controller.players[0], ai = Controller.players[1];
        // Both players start level 0 with 30 coins (as the round-winner test shows), and coins
        // only pass between them, so the total stays 60.
        Assert.Equal(60, human.Coins + ai.Coins);
        Assert.True(human.Coins > ai.Coins);
        Assert.Equal(human.Coins.ToString(), Text("PlayerCoinsTxt"));
        Assert.Equal(ai.Coins.ToString(), Text("OpponentCoinsTxt"));
        Assert.True(Save.LastGameIsAVictory());
        Assert.Empty(Engine.Exceptions);

        // Leaving the score panel returns to Home on the level choice with level 2 unlocked. A
        // restart shows that this is saved, while level 3 stays locked.
        Play.Run("click ScorePanel/Button", "wait 3");
        Assert.Equal("Home", Engine.SceneName);
        Assert.True(Shown("ChooseALevelTxt"));
        Assert.Contains("Level2 [level 2, clickable]", Play.Run("show LevelCards"));
        Play.Start("Home", 1, data);
        Assert.Contains("Level2 [level 2, clickable]", Play.Run("show LevelCards"));
        Assert.DoesNotContain("Level3 [level 3, clickable]", Play.Run("show LevelCards"));
    }

    [Fact]
    public void HelpAndQuitPanelsOpenCloseAndQuitReturnsToTheLevelChoice()
    {
        OpenLevel1(2, Play.NewData());
        Play.Run("click HelpBtn");
        Assert.Equal("Rules", Text("HelpPanel/RulesTitle"));
        Assert.Equal("March", Text("HelpPanel/Content/March/Text"));
        // While help is open, the main camera's blur effect is on; closing help turns it off.
        Assert.True(Camera.main.GetComponent<BlurOptimized>().enabled);
        Play.Run("click HelpPanel/CloseBtn");
        Assert.False(Shown("HelpPanel"));
        Assert.False(Camera.main.GetComponent<BlurOptimized>().enabled);

        Play.Run("click QuitBtn");
        Assert.Equal("Leave the game?", Text("QuitPanel/Txt"));
        Play.Run("click QuitPanel/ButtonNo");
        Assert.False(Shown("QuitPanel"));
        Assert.Equal("KoiKoi", Engine.SceneName);
        // Confirming the quit leaves KoiKoi for the level choice in Home, not the main menu.
        Play.Run("click QuitBtn", "click QuitPanel/ButtonYes", "wait 1");
        Assert.Equal("Home", Engine.SceneName);
        Assert.True(Shown("ChooseALevelTxt"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void OnlyThePlayersOwnKoiKoiAndStopAdvanceItsAchievements()
    {
        string data = Play.NewData();
        Play.Start("Home", 2, data);
        // Signing in makes achievement updates print as "[games] achievement" lines, which the
        // final assertions count.
        Assert.Contains("signed in", Play.Run("click SignInBtn"));
        Play.Run("click PlayKoiKoiBtn", "wait 3", "click Level1", "wait 1", "click Level1", "wait 3");
        // Who answered each yaku, counted as the answer is given.
        int[] koikoi = new int[2], stop = new int[2];
        // Each answer is credited to whoever is the current player when its sound event fires:
        // index 0 for the human, 1 for the computer.
        KoiKoiUIManager.UIAction onKoiKoi = () => koikoi[Controller.CurrentPlayer.isComputer ? 1 : 0]++;
        KoiKoiUIManager.UIAction onStop = () => stop[Controller.CurrentPlayer.isComputer ? 1 : 0]++;
        KoiKoiUIManager.OnKoiKoiSound += onKoiKoi;
        KoiKoiUIManager.OnStopSound += onStop;
        string log;
        // The sound events are static, so the handlers are removed in finally; otherwise they
        // would keep counting in later tests.
        try {
            log = PlayToEnd();
        } finally {
            KoiKoiUIManager.OnKoiKoiSound -= onKoiKoi;
            KoiKoiUIManager.OnStopSound -= onStop;
        }
        // with this seed the AI answers koi-koi twice and stop once
        Assert.Equal((1, 2, 1, 1), (koikoi[0], koikoi[1], stop[0], stop[1]));
        // Splitting on the achievement line and subtracting one counts its occurrences. That count
        // must equal the human's own answers, so the AI's koi-koi and stop answers advance
        // nothing.
        Assert.Equal(koikoi[0], log.Split("[games] achievement YOUR_ACHIEVEMENT_ID_KOIKOI_KOIKOI_KOIKOI +1").Length - 1);
        Assert.Equal(stop[0], log.Split("[games] achievement YOUR_ACHIEVEMENT_ID_STOPPER +1").Length - 1);
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>
    /// Pairs of level index and expected AI strength, given at the first and last index of each
    /// band: 0 alone gives 0, 1 to 3 give 1, then 4-index bands up to 15, 8-index bands for 16 to
    /// 31, and 4-index bands again up to 47. Example: 23 gives 5 and 24 gives 6.
    /// </summary>
    public static IEnumerable<object[]> AiLevels() => new[] {
        (0, 0), (1, 1), (3, 1), (4, 2), (7, 2), (8, 3), (11, 3), (12, 4), (15, 4), (16, 5), (23, 5),
        (24, 6), (31, 6), (32, 7), (35, 7), (36, 8), (39, 8), (40, 9), (43, 9), (44, 10), (47, 10)
    }.Select(p => new object[] { p.Item1, p.Item2 });

    [Theory]
    [MemberData(nameof(AiLevels))]
    public void TheAiPlaysAtTheStrengthOfTheLevel(int level, int aiLevel)
    {
        // Starting KoiKoi directly reads the level from the prepared save.
        Play.Start("KoiKoi", 1, Data(level));
        Assert.Equal(aiLevel, Controller.players[1].GetComponent<KoiKoiIALevel>().Level());
        // The round label starts at 1 out of that level's round count.
        Assert.Equal("1/" + LevelSpecificities.NbRounds(level), Text("RoundTxt"));
    }

    [Theory]
    // level index, tutorial, rounds, player's coins, opponent's coins, hanami and tsukimi, oya-ken
    [InlineData(3, false, 3, 30, 30, true, false)]
    [InlineData(4, false, 6, 30, 30, true, false)]
    [InlineData(7, false, 6, 30, 30, true, false)]
    [InlineData(8, false, 6, 50, 50, true, false)]
    [InlineData(11, false, 6, 50, 50, true, false)]
    [InlineData(12, false, 6, 50, 51, true, false)]
    [InlineData(15, false, 6, 50, 51, true, false)]
    [InlineData(16, false, 6, 50, 51, false, false)]
    [InlineData(19, false, 6, 50, 51, false, false)]
    [InlineData(20, false, 6, 75, 75, false, false)]
    [InlineData(23, false, 6, 75, 75, false, false)]
    [InlineData(24, false, 6, 75, 80, false, false)]
    [InlineData(27, false, 6, 75, 80, false, false)]
    [InlineData(28, false, 6, 75, 80, false, true)]
    [InlineData(31, false, 6, 75, 80, false, true)]
    [InlineData(32, false, 6, 75, 80, true, true)]
    [InlineData(35, false, 6, 75, 80, true, true)]
    [InlineData(36, false, 6, 100, 101, true, true)]
    [InlineData(39, false, 6, 100, 101, true, true)]
    [InlineData(40, false, 12, 100, 101, true, true)]
    [InlineData(43, false, 12, 100, 101, true, true)]
    [InlineData(44, false, 12, 100, 150, true, true)]
    [InlineData(44, true, 3, 30, 30, true, false)]
    public void LevelSpecificitiesFollowTheLevel(int level, bool tutorial, int rounds, int coins, int opponentCoins, bool hanami, bool oyaKen)
    {
        // Each row gets a fresh folder for the tutorial flag, and the controller reference is
        // cleared before LevelSpecificities is queried. The rows show the steps: rounds rise from
        // 3 to 6 at index 4 and to 12 at index 40. Hanami and tsukimi are off from 16 to 31, and
        // oya-ken is on from 28. The tutorial row falls back to 3 rounds and 30 coins each, even
        // at index 44.
        Application.persistentDataPath = Play.NewData();
        KoiKoiController.instance = null;
        Save.SaveIsTutorial(tutorial);
        Assert.Equal(rounds, LevelSpecificities.NbRounds(level));
        Assert.Equal(coins, LevelSpecificities.NbCoinsPlayer(level));
        Assert.Equal(opponentCoins, LevelSpecificities.NbCoinsOpponent(level));
        Assert.Equal(hanami, LevelSpecificities.HanamiAndTsukimi(level));
        Assert.Equal(oyaKen, LevelSpecificities.OyaKen(level));
    }

    [Theory]
    [InlineData(0, "2 3 6 7 10 11 14 15 18 19", "Kasu 1")]
    [InlineData(0, "2 3 6 7 10 11 14 15 18 32", "Kasu 1")]
    [InlineData(0, "1 13 17 25 46", "Tanzaku 1")]
    [InlineData(0, "4 12 16 29 45 32", "Tane 2")]
    [InlineData(0, "21 33 37", "Aotan 6")]
    [InlineData(0, "1 5 9 21 33", "Tanzaku 1, Akatan 6")]
    [InlineData(0, "20 24 36", "InoShikaCho 5")]
    [InlineData(0, "8 28 32", "HanamiDeIppai 3, TsukimiDeIppai 3")]
    [InlineData(16, "8 28 32", "")]
    [InlineData(0, "0 8 28 40 44", "Goko 15")]
    [InlineData(0, "0 8 28 44", "AmeShiko 8")]
    [InlineData(0, "0 8 28 40", "Shiko 10")]
    [InlineData(0, "0 8 28", "Sanko 6")]
    [InlineData(0, "0 8 44", "")]
    public void EachYakuOfACaptureZoneIsCounted(int level, string ids, string yakus)
    {
        // Each listed card id is copied from the deck prefab that carries it and placed straight
        // into the human's capture zone, with no play.
        Play.Start("KoiKoi", 1, Data(level));
        Player human = Controller.players[0];
        foreach (int id in ids.Split(' ').Select(int.Parse))
            human.playerZone.Add(Object.Instantiate(Controller.deck.cardsPrefab.First(p => p.GetComponent<Card>().id == id)).GetComponent<Card>());
        List<string> found = new List<string>();
        KoiKoiYakuService.YakuAction listener = (yaku, points, cards, narutomakis) => found.Add(yaku + " " + points);
        KoiKoiYakuService.OnYaku += listener;
        // The yaku check runs for the current player, so the human is made current first.
        Controller.CurrentPlayerId = 0;
        Controller.GetComponent<KoiKoiServiceContainer>().YakuService().YakuProcess();
        KoiKoiYakuService.OnYaku -= listener;
        Assert.Equal(yakus, string.Join(", ", found));
        // Round points must equal the sum of the reported yakus. For example, "1 5 9 21 33"
        // reports Tanzaku 1 and Akatan 6, so RoundPoints is 7.
        Assert.Equal(found.Sum(y => int.Parse(y.Split(' ')[1])), human.RoundPoints);
        Assert.Equal(yakus != "", human.HasMadeAYaku);
    }

    /// <summary>
    /// Builds a full 48-card order: human and AI cards alternate for eight rounds (human[0], ai[0],
    /// human[1], …), then the eight table cards, then every unused id in ascending order.
    /// </summary>
    static int[] Order(int[] human, int[] ai, int[] ba)
    {
        List<int> order = new List<int>();
        for (int i = 0; i < 8; i++)
            order.AddRange(new[] { human[i], ai[i] });
        order.AddRange(ba);
        order.AddRange(Enumerable.Range(0, 48).Except(order));
        return order.ToArray();
    }

    [Theory]
    // a plain deal, a hand with three pairs: the human (oya: January before February) gets its turn
    [InlineData(new[] { 0, 4, 8, 12, 16, 20, 24, 28 }, new[] { 5, 9, 13, 17, 21, 25, 29, 1 }, new[] { 2, 6, 10, 14, 18, 22, 26, 30 }, false)]
    [InlineData(new[] { 0, 1, 4, 5, 8, 9, 12, 16 }, new[] { 17, 21, 25, 29, 33, 37, 41, 45 }, new[] { 2, 6, 10, 14, 18, 22, 26, 30 }, false)]
    // a hand with a full month, a hand with four pairs, a table with four pairs, a table with a full month
    [InlineData(new[] { 0, 1, 2, 3, 16, 20, 24, 28 }, new[] { 5, 9, 13, 17, 21, 25, 29, 33 }, new[] { 4, 6, 10, 14, 18, 22, 26, 30 }, true)]
    [InlineData(new[] { 0, 1, 4, 5, 8, 9, 12, 13 }, new[] { 17, 21, 25, 29, 33, 37, 41, 45 }, new[] { 2, 6, 10, 14, 18, 22, 26, 30 }, true)]
    [InlineData(new[] { 0, 4, 8, 12, 16, 20, 24, 28 }, new[] { 5, 9, 13, 17, 21, 25, 29, 1 }, new[] { 2, 3, 6, 7, 10, 11, 14, 15 }, true)]
    [InlineData(new[] { 0, 4, 8, 12, 16, 20, 24, 28 }, new[] { 5, 9, 13, 17, 21, 25, 29, 1 }, new[] { 32, 33, 34, 35, 2, 6, 10, 14 }, true)]
    public void ADealWithAFullMonthOrFourPairsIsDealtAgain(int[] human, int[] ai, int[] ba, bool redeal)
    {
        // The deck unshuffled in the given order: every redeal deals the same cards again.
        Play.Start("Home", 1, Data(0));
        // Loading KoiKoi is redirected to a builder that makes the game from this order with the
        // deck in tutorial mode, so nothing is shuffled.
        int[] order = Order(human, ai, ba);
        Engine.SceneBuilder = name => { KoiKoiParts.Game(order, false).controller.deck.isTutorial = true; return true; };
        Engine.LoadSceneNow("KoiKoi");
        // Runs the engine for 12 s of game time.
        Engine.Advance(12);
        // A bad deal is dealt again from the same order, so it stays bad and the human never gets
        // its turn; a good deal reaches the human's turn.
        Assert.Equal(redeal, !Controller.players[0].MustPlay);
        // The human is oya here, so the AI must not be the one to play.
        Assert.False(Controller.players[1].MustPlay);
        if (!redeal)
            Assert.Equal(ba.OrderBy(i => i), Controller.ba.Cards.Select(c => c.Id).OrderBy(i => i));
        Assert.Empty(Engine.Exceptions);
    }

    static void WaitForTheHumansTurn()
    {
        // Waits at most 100 half-second steps (50 s), then fails if the turn never came.
        for (int i = 0; i < 100 && !Controller.players[0].MustPlay; i++)
            Play.Run("wait 0.5");
        Assert.True(Controller.players[0].MustPlay);
    }

    [Fact]
    public void TheRoundWinnerTakesItsPointsTimesBonusAndKoiKoisFromTheOther()
    {
        Play.Start("KoiKoi", 3, Data(0));
        WaitForTheHumansTurn();
        Player human = Controller.players[0], ai = Controller.players[1];
        // Kit.Set writes the named controller fields directly, so the round ends as if a bonus of
        // 2 and two koi-kois were in play.
        Kit.Set(Controller, "bonusMultiplier", 2);
        Kit.Set(Controller, "koikoi", 2);
        human.RoundPoints = 3;
        human.IsRoundWinner = true;
        Controller.EndRound();
        // Three round points with that bonus and those koi-kois move 18 coins from the AI to the
        // human.
        Assert.Equal(30 + 18, human.Coins);
        Assert.Equal(30 - 18, ai.Coins);
        Play.Run("wait 3");
        Assert.Equal("48", Text("PlayerCoinsTxt"));
        Assert.Equal("12", Text("OpponentCoinsTxt"));
        // Level 0 has 3 rounds, so after the round ends the label reads 2/3.
        Assert.Equal("2/3", Text("RoundTxt"));
        Assert.Same(human, Controller.LastWinner);
        Assert.Empty(Engine.Exceptions);
    }

    [Theory]
    [InlineData(27, 0)]
    [InlineData(29, 6)]
    public void ARoundWithoutWinnerGivesTheOyaSixCoinsFromLevel29(int level, int oyaKen)
    {
        Play.Start("KoiKoi", 3, Data(level));
        WaitForTheHumansTurn();
        Player oya = Controller.GetComponent<KoiKoiServiceContainer>().OyaService().CurrentOya;
        int[] before = Controller.players.Select(p => p.Coins).ToArray();
        Controller.EndRound();
        // At 27 no coins are added. At 29 the oya gets 6 new coins, which raise the total rather
        // than coming from the other player.
        Assert.Equal(before.Sum() + oyaKen, Controller.players.Sum(p => p.Coins));
        Assert.Equal(before[oya.Id] + oyaKen, oya.Coins);
        Assert.Same(oya, Controller.LastWinner);
    }

    [Theory]
    [InlineData(41, 20)]
    [InlineData(42, 10)]
    [InlineData(32, 5)]
    [InlineData(3, 1)]
    public void CardValueHelperGivesThePointsOfItsOwnTable(int id, int points)
    {
        // Looks the id up in CardValueHelper's own table; for example, id 41 is worth 20 and id 3
        // is worth 1.
        Assert.Equal(points, CardValueHelper.Value(id));
    }

    [Fact]
    public void WithNothingOfItsOwnToTakeTheLevel9AiPlaysTheCardTheHumanWants()
    {
        // The human (oya) takes the cherry bright 8 with 9 and then wants the sake cup 32 (hanami),
        // which the AI holds; the AI has taken nothing yet, so it wants nothing for itself.
        Play.Start("Home", 1, Data(40));
        // Level 40 gives AI strength 9 (see AiLevels). The human receives 0, 9, 14 and so on, and
        // the AI receives 5, 32 and so on.
        int[] order = Order(new[] { 0, 9, 14, 18, 22, 26, 38, 42 }, new[] { 5, 32, 10, 1, 19, 23, 43, 46 }, new[] { 8, 2, 7, 16, 24, 31, 39, 47 });
        Engine.SceneBuilder = name => { KoiKoiParts.Game(order, false).controller.deck.isTutorial = true; return true; };
        Engine.LoadSceneNow("KoiKoi");
        WaitForTheHumansTurn();
        Play.Run("click Player/Card9", "click Player/Card9", "wait 3");
        WaitForTheHumansTurn();
        // After the human's move, the AI must have given up card 32, the one the human wanted.
        Assert.False(Controller.players[1].Hand.HasCard(32));
        Assert.Empty(Engine.Exceptions);
    }
}
