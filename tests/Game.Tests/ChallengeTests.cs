using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using UnityEngine;
using Xunit;
using static Play;

public class ChallengeTests
{
    static KoiKoiController Controller => KoiKoiController.instance;
    static KoiKoiChallengeManager Challenge => Controller.koiKoiChallenge;

    /// <summary>
    /// Starts the Home scene with the seed and data folder, runs atHome there, then clicks
    /// ChallengeBtn and waits 3 seconds. The scene-name assert makes a failed move to the challenge
    /// stop the test at this point, not later inside a loop. Passing a data folder used before is
    /// how a test opens the challenge as a later run would.
    /// </summary>
    static void OpenChallenge(int seed, string data, string atHome = "wait 0")
    {
        Play.Start("Home", seed, data);
        Play.Run(atHome, "click ChallengeBtn", "wait 3");
        Assert.Equal("KoiKoiChallenge", Engine.SceneName);
    }

    // The human plays the hand card that takes the most, picks the first table card offered and stops on
    // its yakus, until the challenge asks for something (until: a popup shown, or a game number reached).
    static string PlayUntil(Func<bool> until)
    {
        string log = "";
        // The 20000-step cap ends the loop if until never becomes true, so the test fails at the
        // assert below instead of hanging. The order of the checks matters: a pending table-card
        // choice is answered first. The normal play branch runs only while none of the yaku, stop
        // or koi-koi panels is up. Otherwise it would click hand cards under an open panel.
        for (int i = 0; i < 20000 && !until(); i++) {
            if (Shown("ChooseACardPanel"))
                log += Play.Run("click ChooseACardPanel/Card1");
            else if (Shown("YakuDialog/StopBtn"))
                log += Play.Run("click StopBtn");
            else if (Controller.players[0].MustPlay && !Shown("YakuDialog") && !Shown("StopPanel") && !Shown("KoiKoiPanel")) {
                Card best = KoiKoiTests.BestCard();
                log += Play.Run("click Player/Card" + best.Id, "click Player/Card" + best.Id);
            } else
                log += Play.Run("wait 0.5");
        }
        Assert.True(until());
        return log;
    }

    [Fact]
    public void AChallengeFromHomePlaysSavesResumesTakesTheAdAndEnds()
    {
        string data = Play.NewData();
        // SignInBtn is clicked at home first, and the new data folder makes the record start at 0.
        OpenChallenge(1, data, "click SignInBtn");
        Assert.Equal("Record: 0", Text("InfoPopup/RecordTxt"));
        Assert.StartsWith("Play game after game", Text("InfoPopup/InfoTxt"));
        Assert.Equal("20", Text("NarutomakisTxt"));
        Play.Run("click StartBtn", "wait 1");
        Assert.False(Shown("InfoPopup"));
        Assert.Equal("Game 1", Text("LevelTxt"));
        // The first game may leave no narutomakis, so reaching game 2 or an ad offer both end the
        // loop. An offered ad is watched at once.
        PlayUntil(() => Challenge.GameNumber == 2 || Shown("AdPopup"));
        if (Shown("AdPopup"))
            Play.Run("click WatchBtn");
        int coins = Controller.players[0].Coins, narutomakis = Challenge.Narutomakis;
        Assert.InRange(narutomakis, 1, 50);
        // The record already equals the coins after one game, so the best score is saved as the
        // challenge goes on, not only at its end.
        Assert.Equal(coins, KoiKoiChallengeSave.BestScore());
        Play.Run("wait 6");
        Assert.Equal(narutomakis.ToString(), Text("NarutomakisTxt"));

        // The program quits mid-game and starts again: the resume popup continues the saved game.
        OpenChallenge(2, data);
        Assert.False(Shown("InfoPopup"));
        Assert.Equal("Resume your challenge?", Text("ResumeChallengePopup/TitleTxt"));
        Assert.Equal("Continue", Text("ContinueBtn/Text"));
        Play.Run("click ContinueBtn", "wait 1");
        Assert.False(Shown("ResumeChallengePopup"));
        Assert.Equal((2, narutomakis, coins), (Challenge.GameNumber, Challenge.Narutomakis, Controller.players[0].Coins));
        Assert.Equal("Game 2", Text("LevelTxt"));
        Assert.Equal(narutomakis.ToString(), Text("NarutomakisTxt"));
        Assert.Equal(coins.ToString(), Text("PlayerCoinsTxt"));

        // Until the narutomakis run out; the rewarded ad (offered once a run) gives ten more and the next game.
        string log = PlayUntil(() => Shown("AdPopup"));
        Assert.Equal(0, Challenge.Narutomakis);
        int games = Challenge.GameNumber;
        Assert.StartsWith("No narutomakis left!", Text("AdPopup/TitleTxt"));
        string ad = Play.Run("click WatchBtn");
        Assert.Contains("[ads] an ad was shown (rewardedVideo)", ad);
        Assert.False(Shown("AdPopup"));
        Assert.Equal((10, games + 1), (Challenge.Narutomakis, Challenge.GameNumber));
        Play.Run("wait 3");
        Assert.Equal("10", Text("NarutomakisTxt"));

        // At none again, no second ad: the end popup with the coins, the games and the record.
        log += PlayUntil(() => Shown("EndChallengePopup") || Shown("AdPopup"));
        Assert.True(Shown("EndChallengePopup"));
        coins = Controller.players[0].Coins;
        Assert.Equal(coins.ToString(), Text("EndChallengePopup/CoinsTxt"));
        Assert.Equal("(" + Challenge.GameNumber + " games)", Text("EndChallengePopup/GamesTxt"));
        int record = KoiKoiChallengeSave.BestScore();
        bool newRecord = Shown("EndChallengePopup/NewRecordTxt");
        // Exactly one of NewRecordTxt and RecordTxt is shown at the end.
        Assert.NotEqual(newRecord, Shown("EndChallengePopup/RecordTxt"));
        if (newRecord)
            Assert.Equal(coins, record);
        else
            Assert.Equal("Record: " + record, Text("EndChallengePopup/RecordTxt"));
        // Ending the challenge removes the in-game save, which is why reopening below shows the
        // info popup again, with the kept record.
        Assert.False(KoiKoiChallengeSaveInGame.HasSavedGame());
        Assert.Contains("[games] score " + coins + " on COINS_LEADERBOARD_ID_PLACEHOLDER", log);
        Assert.Contains("[games] score " + Challenge.GameNumber + " on GAMES_LEADERBOARD_ID_PLACEHOLDER", log);
        Assert.Empty(Engine.Exceptions);

        Play.Run("click EndChallengePopup/Button", "wait 1");
        Assert.Equal("Home", Engine.SceneName);
        OpenChallenge(3, data);
        Assert.True(Shown("InfoPopup"));
        Assert.Equal("Record: " + record, Text("InfoPopup/RecordTxt"));
    }

    [Fact]
    public void AResumedChallengeCountsItsGamesOnFromTheSavedOne()
    {
        string data = Play.NewData();
        OpenChallenge(6, data, "click SignInBtn");
        Play.Run("click StartBtn", "wait 1");
        for (int game = 1; game <= 2; game++) {
            // Each pass waits for the human's turn, then forces a round win of 1 point and ends
            // the round. Two passes take GameNumber from 1 to 3.
            PlayUntil(() => Controller.players[0].MustPlay);
            Controller.players[0].RoundPoints = 1;
            Controller.players[0].IsRoundWinner = true;
            Controller.EndRound();
        }
        Assert.Equal(3, Challenge.GameNumber);

        // The next run continues at game 3: the games leaderboard gets 3 when it ends.
        OpenChallenge(7, data);
        Play.Run("click ContinueBtn", "wait 1");
        Assert.Equal("Game 3", Text("LevelTxt"));
        string log = PlayUntil(() => Challenge.GameNumber == 4 || Shown("AdPopup"));
        // The games leaderboard gets 3, the count continued from the save, and never a count
        // restarted at 1.
        Assert.Contains("[games] score 3 on GAMES_LEADERBOARD_ID_PLACEHOLDER", log);
        Assert.DoesNotContain("[games] score 1 on GAMES_LEADERBOARD_ID_PLACEHOLDER", log);
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>The challenge scene started on its own, past the info popup, at the human's first turn.</summary>
    static void StartFirstGame(string data)
    {
        Play.Start("KoiKoiChallenge", 4, data);
        Play.Run("click StartBtn");
        for (int i = 0; i < 100 && !Controller.players[0].MustPlay; i++)
            Play.Run("wait 0.5");
        Assert.True(Controller.players[0].MustPlay);
    }

    [Theory]
    // the human wins 20 narutomakis after one koi-koi: 20 + 40, kept at 50; the game goes on
    [InlineData(true, 50)]
    // the AI wins 15 points after one koi-koi: 20 - 30, kept at 0; the challenge offers the ad, refused
    [InlineData(false, 0)]
    public void TheRoundWinnerMovesTheNarutomakisWithinZeroToFifty(bool humanWins, int narutomakis)
    {
        StartFirstGame(Play.NewData());
        // Kit.Set puts the controller's koikoi field at 1 so the win counts after one koi-koi. In
        // the human case the 15 points give 30 coins and the 20 narutomakis become 40. The AI win
        // takes 30 from the human's 20, which stops at 0.
        Player winner = Controller.players[humanWins ? 0 : 1];
        Kit.Set(Controller, "koikoi", 1);
        winner.RoundPoints = 15;
        winner.RoundNarutomakis = 20;
        winner.IsRoundWinner = true;
        Controller.EndRound();
        Assert.Equal(narutomakis, Challenge.Narutomakis);
        Assert.Equal(humanWins ? 30 : 0, Controller.players[0].Coins);
        Play.Run("wait 6");
        Assert.Equal(narutomakis.ToString(), Text("NarutomakisTxt"));
        Assert.Equal(humanWins, Challenge.GameNumber == 2);
        Assert.Equal(!humanWins, Shown("AdPopup"));
        if (!humanWins) {
            Play.Run("click NoBtn");
            Assert.False(Shown("AdPopup"));
            Assert.Equal("(1 games)", Text("EndChallengePopup/GamesTxt"));
            Assert.Equal("Record: 0", Text("EndChallengePopup/RecordTxt"));
            Assert.False(Shown("EndChallengePopup/NewRecordTxt"));
        }
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ASavedGameIsOfferedInTheNextRunAndANewGameStartsOverKeepingTheRecord()
    {
        string data = Play.NewData();
        StartFirstGame(data);
        // A win of 6 points with no koi-koi ends game 1 with 6 coins. Those 6 coins are then both
        // the saved coins and the record.
        Controller.players[0].RoundPoints = 6;
        Controller.players[0].IsRoundWinner = true;
        Controller.EndRound();
        Assert.Equal(2, Challenge.GameNumber);

        NewRun();
        Assert.True(KoiKoiChallengeSaveInGame.HasSavedGame());
        Assert.Equal((Challenge.Narutomakis, 2, 6), (KoiKoiChallengeSaveInGame.Narutomakis(), KoiKoiChallengeSaveInGame.GameNumber(), KoiKoiChallengeSaveInGame.Coins()));
        Assert.Equal(6, KoiKoiChallengeSave.BestScore());
        Play.Start("KoiKoiChallenge", 5, data);
        Assert.True(Shown("ResumeChallengePopup"));
        Play.Run("click NewGameBtn", "wait 5");
        Assert.False(Shown("ResumeChallengePopup"));
        Assert.False(Shown("InfoPopup"));
        // NewGameBtn starts over at game 1 with 20 narutomakis and 0 coins. A full hand of 8 cards
        // shows a new deal.
        Assert.Equal((1, 20, 0), (Challenge.GameNumber, Challenge.Narutomakis, Controller.players[0].Coins));
        Assert.Equal("Game 1", Text("LevelTxt"));
        Assert.Equal(8, Controller.players[0].Hand.Cards.Count);

        NewRun();
        // After starting over, the next run finds no in-game save, while the record of 6 is kept.
        Assert.False(KoiKoiChallengeSaveInGame.HasSavedGame());
        Assert.Equal(6, KoiKoiChallengeSave.BestScore());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ASaveFileHoldingAnotherTypeIsRefused()
    {
        Application.persistentDataPath = Play.NewData();
        NewRun();
        // The in-game save file is copied under the record file's name. Reading it as a record
        // must throw SerializationException, so a file of the other type is never read as a
        // record.
        KoiKoiChallengeSaveInGame.Save(5, 3, 12);
        File.Copy(Path.Combine(Application.persistentDataPath, "hkr_challenge_ig_save_ig.dat"),
            Path.Combine(Application.persistentDataPath, "hkr_challenge_save.dat"));
        NewRun();
        Assert.Throws<SerializationException>(() => KoiKoiChallengeSave.BestScore());
    }
}
