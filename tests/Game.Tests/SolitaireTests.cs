/*
 * Tests for the Solitaire scene, driven by clicks. The helpers read SolitaireController's private
 * fields by reflection: canPlay tells when a click is accepted and currentCard gives the held
 * card. Playable restates the placement rule so PlayOut can keep choosing legal clicks until the
 * game ends. The appearance of PercentTxt counts as the end of a game. Refused clicks are checked
 * by comparing the printed table before and after.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class SolitaireTests
{
    /// <summary>
    /// Looked up on every use, so it always points at the current run's controller.
    /// </summary>
    static SolitaireController Controller => Engine.FindObject("SolitaireController").GetComponent<SolitaireController>();
    static Card Held => Private<Card>(Controller, "currentCard");
    static bool Over => Engine.FindObject("PercentTxt") != null;

    /// <summary>
    /// Reads instance non-public fields only; a missing name makes GetField return null and the
    /// cast call throw.
    /// </summary>
    static T Private<T>(object target, string field) =>
        (T)target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);

    static void WaitForTurn()
    {
        // At most 20 waits of 0.5; it also returns without a turn, leaving the caller to cope.
        for (int i = 0; i < 20 && !Over && !Private<bool>(Controller, "canPlay"); i++)
            Play.Run("wait 0.5");
    }

    /// <summary>
    /// A row's month comes from its first good card; null means no card has claimed the row yet.
    /// </summary>
    static Month? RowMonth(SolitaireGameZoneRow row) => row.GoodCards.Count > 0 ? row.GoodCards[0].Month : (Month?)null;

    /// <summary>
    /// FaceDownCards can also list cards already placed right, so GoodCards are filtered out.
    /// </summary>
    static IEnumerable<Card> FaceDown(SolitaireGameZoneRow row) => row.FaceDownCards.Where(c => !row.GoodCards.Contains(c));

    // The face-down cards the rules let the held card replace: its month's row, else any row without a month.
    static IEnumerable<Card> Playable()
    {
        List<SolitaireGameZoneRow> rows = Controller.sgz.rows;
        Month held = Held.Month;
        bool hasRow = rows.Any(r => RowMonth(r) == held);
        // If the held card's month already has a row, only that row is offered; otherwise every
        // row without a month is. Rows holding fewer Novembers come first.
        return rows.Where(r => hasRow ? RowMonth(r) == held : RowMonth(r) == null)
            .OrderBy(r => FaceDown(r).Count(c => c.Month == Month.November))
            .SelectMany(FaceDown);
    }

    // Plays to the end, turning November cards over last (or first).
    static void PlayOut(bool novemberLast)
    {
        for (int moves = 0; moves < 60; moves++) {
            WaitForTurn();
            if (Over)
                break;
            // The bool key sorts Novembers last when novemberLast is true and first otherwise;
            // OrderBy is stable, so the row order from Playable stays within each group. The loop
            // stops after 60 moves.
            Card card = Playable().OrderBy(c => (c.Month == Month.November) == novemberLast ? 1 : 0).First();
            Play.Run("click Card" + card.id);
        }
    }

    static string Table() => Play.Run("show GameZone", "show Deck", "show NovemberRow");

    [Fact]
    public void PlaysFromHomeToVictoryAndKeepsTheCount()
    {
        string data = Play.NewData();
        Play.Start("Home", 10, data);
        Play.Run("click OtherGamesBtn", "click SolitaireBtn", "wait 5");
        // 11 rows of 4 face-down cards lay out 44 cards, and the deck shows one card face up.
        Assert.Equal(11, Regex.Matches(Play.Run("show GameZone"), @"Row\d+\n(  .*face down\]\n){4}").Count);
        Assert.Single(Regex.Matches(Play.Run("show Deck"), "face up"));
        Assert.Contains("\"Leave the game?\"", Play.Run("click QuitBtn", "show QuitPanel"));
        Assert.DoesNotContain("QuitPanel", Play.Run("click ButtonNo", "show Canvas"));
        Assert.Contains("\"Solitaire rules\"", Play.Run("click HelpBtn", "show HelpPanel"));
        // The help panel blurs the camera view while it is open.
        Assert.True(Camera.main.GetComponent<BlurOptimized>().enabled);
        Assert.DoesNotContain("HelpPanel", Play.Run("click CloseBtn", "show Canvas"));

        PlayOut(true);
        string end = Play.Run("show Canvas");
        Assert.Contains("VictoryTxt \"You win!\"", end);
        Assert.Contains("PercentTxt \"100% completed!\"", end);
        Assert.Contains("NbVictoriesTxt \"Wins: 1\"", end);
        Assert.DoesNotContain("QuitBtn", end);
        Assert.Contains("PlayKoiKoiBtn", Play.Run("click ReturnBtn", "wait 1", "show Canvas"));
        Assert.Empty(Engine.Exceptions);

        // A new run on the same data folder still shows the win, so the count was saved.
        Play.Start("Solitaire", 1, data);
        Assert.Contains("\"Wins: 1\"", Play.Run("show NbVictoriesTxt"));
    }

    [Fact]
    public void DefeatShowsThePercentWithNovemberInItsOwnRow()
    {
        Play.Start("Solitaire", 20, Play.NewData());
        WaitForTurn();
        Card turned = Playable().First(c => c.Month == Month.November);
        Play.Run("click Card" + turned.id);
        WaitForTurn();
        // A turned November card does not stay in the game zone; it moves to NovemberRow.
        Assert.Equal("NovemberRow", turned.transform.parent.name);
        PlayOut(false);
        Play.Run("wait 1");
        int good = Regex.Matches(Play.Run("show GameZone"), "face up").Count;
        string end = Play.Run("show Canvas");
        Assert.Contains("DefeatTxt \"You lose!\"", end);
        // Integer division, so for example 30 face-up cards give 3000 / 44 = 68%.
        Assert.Contains("PercentTxt \"" + good * 100 / 44 + "% completed\"", end);
        Assert.Contains("\"Wins: 0\"", end);
        // The seed's deck holds a November card: revealed ones and replaced ones both end in the row.
        Transform november = Engine.FindObject("NovemberRow").transform;
        // The row holds the seed's four November cards, spaced 4 units apart.
        Assert.Equal(new[] { 4f, 8f, 12f, 16f }, november.Cast<Transform>().Select(t => t.localPosition.x).OrderBy(x => x));
        Assert.All(november.Cast<Transform>(), t => Assert.Equal(Month.November, t.GetComponent<Card>().Month));
        Assert.Empty(Controller.deck.Cards);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ThePlayedCardTakesTheClickedPlaceAndThatCardGoesUnderTheDeck()
    {
        Play.Start("Solitaire", 1, Play.NewData());
        WaitForTurn();
        Card held = Held;
        SolitaireGameZoneRow row = Controller.sgz.rows[3];
        Card clicked = row.FaceDownCards[1];
        Vector3 place = clicked.transform.localPosition;
        Play.Run("click Card" + clicked.id);
        WaitForTurn();
        // The held card takes the clicked card's parent, position and list index: rows[3] is the
        // object named Row4.
        Assert.Same(row.transform, held.transform.parent);
        Assert.Equal(place, held.transform.localPosition);
        Assert.Equal(1, row.FaceDownCards.IndexOf(held));
        Assert.Contains("Card" + held.id + " [card " + held.id + ", " + held.Month + ", " + held.Points + " pts, face up]", Play.Run("show Row4"));
        // The replaced card goes to the end of the deck list.
        Assert.Same(Controller.deck.transform, clicked.transform.parent);
        Assert.Same(clicked, Controller.deck.Cards.Last());
    }

    [Fact]
    public void ClicksTheRulesRefuseChangeNothing()
    {
        Play.Start("Solitaire", 1, Play.NewData());
        WaitForTurn();
        List<SolitaireGameZoneRow> rows = Controller.sgz.rows;
        // Play until the held card's month has its row, with two cards to turn, and another month has one too.
        for (int i = 0; i < 20 && !(rows.Any(r => RowMonth(r) == Held.Month && FaceDown(r).Count() > 1) && rows.Any(r => RowMonth(r) != null && RowMonth(r) != Held.Month)); i++) {
            Play.Run("click Card" + Playable().First().id);
            WaitForTurn();
        }
        SolitaireGameZoneRow own = rows.First(r => RowMonth(r) == Held.Month && FaceDown(r).Count() > 1);
        // One refused case each: another month's row, a row with no month while the held month has
        // its own row, an already good card, and the held card itself.
        var refused = new List<Card> {
            FaceDown(rows.First(r => RowMonth(r) != null && RowMonth(r) != Held.Month)).First(),
            FaceDown(rows.First(r => RowMonth(r) == null)).First(),
            own.GoodCards[0],
            Held,
        };
        string before = Table();
        foreach (Card card in refused) {
            // The "wait 3" gives a wrongly accepted click time to show up in the printed table.
            Play.Run("click Card" + card.id, "wait 3");
            Assert.Equal(before, Table());
        }
        // A second click while the first is played is refused too.
        Card first = Playable().First(), second = Playable().Last();
        Play.Run("click Card" + first.id, "click Card" + second.id);
        WaitForTurn();
        Assert.DoesNotContain(first, own.FaceDownCards);
        Assert.Contains(second, FaceDown(own));
        Assert.Empty(Engine.Exceptions);
    }
}
