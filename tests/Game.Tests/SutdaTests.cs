/*
 * Tests for the Sutda (Seotda) scene. The main test plays a whole game from Home, half a wait step
 * at a time, with a fixed betting pattern for player 0. Along the way it checks coin conservation,
 * the bonus payments, the lit combination and the ante schedule. Other tests force players to zero
 * out by giving them 5 coins, and check hand values and bonuses directly on
 * SeotdaCombinationHelper, using cards built from prefabs without a running scene.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class SutdaTests
{
    /// <summary>
    /// The pure green used to light a combination in the combinations panel.
    /// </summary>
    static readonly Color Green = new Color(0, 1, 0);

    static int Number(string path) => int.Parse(Text(path));
    /// <summary>
    /// Reads the coin amount a betting button would add from its label, such as "add 20 coins".
    /// </summary>
    static int Added(string button) => int.Parse(Regex.Match(Text("ActionPanel/" + button + "/Text"), @"add (\d+) coins").Groups[1].Value);
    static SeotdaPlayer Player(int i) => Engine.FindObject("Player" + i).GetComponent<SeotdaPlayer>();

    /// <summary>Once your second card is shown, the combinations panel lights your hand, and only it.</summary>
    static void CheckLitHand(SeotdaPlayer you)
    {
        // Nothing to check while player 0's panel is hidden or its second card still shows the
        // card_back sprite.
        if (!Shown("PlayerUI0") || Commands.Find("PlayerUI0/Card2").GetComponent<Image>().sprite.name == "card_back")
            return;
        List<string> lit = new List<string>();
        foreach (Transform t in Commands.Find("Canvas/CombinationsPanel").transform)
            if (t.GetComponent<Text>() != null && t.GetComponent<Text>().color == Green)
                lit.Add(t.name);
        int value = you.Combination();
        // Exactly one panel line is lit: "Text (n)" with n = value / 10 from 10 up, else 0, so 170
        // lights Text (17) and 5 lights Text (0).
        Assert.Equal(new[] { "Text (" + (value >= 10 ? value / 10 : 0) + ")" }, lit);
    }

    [Fact]
    public void SutdaFromHomePlaysRoundsOfBetsToAVictoryOrADefeat()
    {
        Play.Start("Home", 8, Play.NewData());
        Play.Run("click OtherGamesBtn", "click SutdaBtn", "wait 1");
        string table = Play.Run("show Canvas");
        Assert.Contains("NameTxt \"You\"", table);
        for (int i = 1; i <= 3; i++)
            Assert.Contains(Text("PlayerUI" + i + "/Panel/NameTxt"), new[] { "Atsurō", "Eikichi", "Ryū", "Toshi" });
        Assert.Equal(4, Regex.Matches(table, "CoinsTxt \"1000\"").Count);
        Assert.Equal(4, Regex.Matches(table, "BidTxt \"0\"").Count);

        SeotdaPlayer you = Player(0);
        HashSet<string> messages = new HashSet<string>();
        List<string> antes = new List<string> { Text("MessagePanel/Text") };
        Dictionary<int, int> inGame = null;
        int turns = 0, bonuses = 0, owed = 0;
        // Capped at 8000 waits of 0.5; it ends early once the end message shows.
        for (int i = 0; i < 8000 && !Shown("EndMessageTxt"); i++) {
            // The printed output of a wait contains "SeotdaRoundStart" when a new round begins.
            if (Play.Run("wait 0.5").Contains("SeotdaRoundStart")) {
                antes.Add(Text("MessagePanel/Text"));
                // Between rounds the pot is empty: every coin went to the winners.
                Assert.Equal(4000, Player(0).Coins + Player(1).Coins + Player(2).Coins + Player(3).Coins);
                if (inGame != null) {
                    // After a bonus, each defeated player still in gave what it owed (or all it had) to the winner.
                    int paid = 0, won = 0, winner = -1;
                    // The winner is the player who gained the most since the bonus snapshot.
                    foreach (KeyValuePair<int, int> p in inGame)
                        if (winner < 0 || Player(p.Key).Coins - p.Value > Player(winner).Coins - inGame[winner])
                            winner = p.Key;
                    foreach (KeyValuePair<int, int> p in inGame) {
                        int change = Player(p.Key).Coins - p.Value;
                        if (p.Key == winner)
                            won += change;
                        else {
                            // A loser pays min(owed, its coins at the snapshot); owing 60 with 40
                            // coins costs exactly 40.
                            Assert.Equal(-System.Math.Min(owed, p.Value), change);
                            paid -= change;
                        }
                    }
                    Assert.Equal(paid, won);
                    inGame = null;
                }
            }
            if (Shown("MessagePanel"))
                messages.Add(Text("MessagePanel/Text"));
            if (Shown("BonusPanel") && inGame == null) {
                // The bonus: (bonus - 1) times the highest bid from each defeated player still in.
                bonuses++;
                // The owed amount is the first number in BonusCoinsTxt.
                owed = int.Parse(Regex.Match(Text("BonusCoinsTxt"), @"\d+").Value);
                inGame = new Dictionary<int, int>();
                int highest = 0;
                // The highest bid counts every player whose panel still exists, but only those who
                // have not left are snapshotted.
                for (int k = 0; k < 4; k++)
                    if (Commands.Find("PlayerUI" + k) != null) {
                        highest = System.Math.Max(highest, Player(k).Bid);
                        if (!Player(k).HasLeft)
                            inGame[k] = Player(k).Coins;
                    }
                // The bonus multiplier is BonusValueTxt after its first character; multiplier 3
                // with a highest bid of 30 owes 60.
                Assert.Equal((int.Parse(Text("BonusValueTxt").Substring(1)) - 1) * highest, owed);
            }
            CheckLitHand(you);
            if (!Shown("ActionPanel"))
                continue;
            // Follow, then raise, then give up at every turn.
            string button = turns == 0 || (turns == 1 && !Commands.Find("OutbidBtn").GetComponent<Button>().interactable) ? "FollowBtn"
                : turns == 1 ? "OutbidBtn" : "GiveUpBtn";
            turns++;
            int coins = Number("PlayerUI0/Panel/CoinsTxt"), bid = Number("PlayerUI0/Panel/BidTxt");
            int added = button == "GiveUpBtn" ? 0 : Added(button);
            Play.Run("click " + button);
            Assert.False(Shown("ActionPanel"));
            Assert.Equal(coins - added, Number("PlayerUI0/Panel/CoinsTxt"));
            Assert.Equal(bid + added, Number("PlayerUI0/Panel/BidTxt"));
            // Giving up hides player 0's first card.
            Assert.Equal(button != "GiveUpBtn", Shown("PlayerUI0/Card1"));
            Assert.Equal(new Dictionary<string, string> { { "FollowBtn", "Follows" }, { "OutbidBtn", "Raises" }, { "GiveUpBtn", "Gives up" } }[button],
                Text("PlayerUI0/Action/ActionTxt"));
        }

        Assert.True(turns > 2 && bonuses > 0);
        Assert.Contains(messages, m => m.EndsWith("takes the pot !") || m == "You take the pot !");
        Assert.Contains(messages, m => m.EndsWith("share the pot !"));
        // The ante rises after 5 rounds, then after 10.
        Assert.True(antes.Count > 10);
        // antes[0] is the first round's message, read before the loop: 10 coins for rounds 0–4, 20
        // for 5–9, and 50 from round 10.
        for (int round = 0; round < 11; round++)
            Assert.Equal("Everyone puts " + (round < 5 ? 10 : round < 10 ? 20 : 50) + " coins", antes[round]);
        Assert.Contains(Text("EndMessageTxt"), new[] { "You win!", "You lose!" });
        Assert.Contains("OtherGamesBtn", Play.Run("click ReturnBtn", "wait 1", "show Canvas/MainPanel"));
        Assert.Empty(Engine.Exceptions);
    }

    [Theory]
    [InlineData(4, new[] { 1 }, null)]
    [InlineData(5, new[] { 1, 2, 3 }, "You win!")]
    [InlineData(2, new[] { 0 }, "You lose!")]
    public void PlayersWithoutCoinsAreEliminated(int seed, int[] poor, string end)
    {
        Play.Start("Sutda", seed, Play.NewData());
        foreach (int i in poor)
            Player(i).Coins = 5;
        List<SeotdaPlayer> players = Engine.FindObject("SeotdaController").GetComponent<SeotdaController>().players;
        string output = "";
        // Plays, always following, until the first new round starts or the game ends, capped at
        // 200 steps.
        for (int i = 0; i < 200 && Regex.Matches(output, "SeotdaRoundStart").Count == 0 && !Shown("EndMessageTxt"); i++)
            output += Play.Run("wait 0.5", "click FollowBtn");

        foreach (int i in poor) {
            Assert.Null(Commands.Find("PlayerUI" + i));
            Assert.DoesNotContain(Player(i), players);
        }
        Assert.Equal(4 - poor.Length, players.Count);
        if (end == null) {
            // The next round goes on without the eliminated player: three antes of 10.
            Play.Run("wait 3");
            // The next round starts with three players paying the ante of 10: 3 × 10 = 30 in the
            // pot.
            Assert.Equal("30", Text("Pot/CoinsTxt"));
        } else {
            Assert.Equal(end, Text("EndMessageTxt"));
            Assert.True(Shown("ReturnBtn"));
            // After the end message, no new round starts, even after another 10 of waiting.
            Assert.Empty(Regex.Matches(output + Play.Run("wait 10"), "SeotdaRoundStart"));
        }
        Assert.Empty(Engine.Exceptions);
    }

    [Theory]
    [InlineData(8, 28, 170)] // March and August brights
    [InlineData(8, 29, 1)] // March bright with an August card that is not the moon: 3 + 8
    [InlineData(36, 37, 160)] // pairs, October down to January
    [InlineData(16, 17, 110)]
    [InlineData(1, 0, 70)]
    [InlineData(4, 0, 60)] // the named pairs, either way round
    [InlineData(1, 12, 50)]
    [InlineData(37, 13, 40)]
    [InlineData(0, 36, 30)]
    [InlineData(33, 1, 20)] // January + September
    [InlineData(12, 21, 10)]
    [InlineData(4, 9, 5)] // else the last digit of the months' sum
    [InlineData(32, 36, 9)]
    [InlineData(8, 25, 0)]
    public void CombinationValues(int id1, int id2, int value)
    {
        // Cards come straight from prefabs, so no scene has to run for these checks.
        List<Card> cards = new List<Card> { Kit.CardPrefab(id1).GetComponent<Card>(), Kit.CardPrefab(id2).GetComponent<Card>() };
        Assert.Equal(value, SeotdaCombinationHelper.CombinationValue(cards));
    }

    [Theory]
    [InlineData(170, 10)]
    [InlineData(160, 5)]
    [InlineData(150, 3)]
    [InlineData(70, 3)]
    [InlineData(60, 0)]
    [InlineData(9, 0)]
    public void BonusOfTheStrongestHands(int value, int bonus)
    {
        // Maps a hand value to its bonus multiplier; values listed with 0 get no bonus.
        Assert.Equal(bonus, SeotdaCombinationHelper.Bonus(value));
    }
}
