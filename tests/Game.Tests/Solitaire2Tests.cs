/*
 * Tests for the Solitaire2 scene. Each test starts the program through Play and stores the scene's
 * Solitaire2Controller in a static field. Clear, Take and ToColumn then replace the dealt table
 * with a chosen layout, and drag and click commands drive play. The checks read card parents,
 * controller lists and the printed canvas. Because the controller and the card helpers share that
 * static state, they work only after StartDealt or an explicit Play.Start has set it, and the
 * assembly turns off parallel test runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class Solitaire2Tests
{
    /// <summary>
    /// Reassigned by each test after its start; a helper called before that would act on the
    /// previous test's scene.
    /// </summary>
    static Solitaire2Controller controller;

    /// <summary>
    /// Always seed 1 in a new data folder; the "wait 3" lets the deal finish before the controller
    /// is looked up.
    /// </summary>
    static void StartDealt(string data)
    {
        Play.Start("Solitaire2", 1, data);
        Play.Run("wait 3");
        controller = Engine.FindObject("Solitaire2Controller").GetComponent<Solitaire2Controller>();
    }

    /// <summary>
    /// Cards are found by object name, so the id is the number in "Card" + id.
    /// </summary>
    static Card C(int id) => Commands.Find("Card" + id).GetComponent<Card>();

    /// <summary>
    /// Where a card ended up is checked through its parent's name, such as "Column3" or
    /// "Foundation2".
    /// </summary>
    static string Parent(int id) => C(id).transform.parent.name;

    /// <summary>Takes the dealt cards back into the deck, face down, for the test to lay out its own table.</summary>
    static void Clear()
    {
        // Cards is copied with ToArray because Remove changes the list being walked; the three
        // flags are reset so a returned card counts as a hidden deck card again.
        foreach (Solitaire2Column col in controller.columns)
            foreach (Card c in col.Cards.ToArray()) {
                col.Remove(c);
                c.GetComponent<Solitaire2Card>().IsReveal = false;
                c.GetComponent<Solitaire2Card>().IsTop = false;
                c.GetComponent<Solitaire2Card>().Place = Solitaire2CardPlace.Deck;
                controller.deck.Add(c);
            }
    }

    /// <summary>
    /// Only detaches the card from the deck; the caller must add it to a column, foundation or
    /// waste.
    /// </summary>
    static Card Take(int id)
    {
        controller.deck.Remove(C(id));
        return C(id);
    }

    /// <summary>
    /// Reveal runs after Add, so a face-up card is the top of its pile; a face-down card is added
    /// unrevealed.
    /// </summary>
    static void ToColumn(int column, int id, bool up)
    {
        controller.columns[column].Add(Take(id));
        if (up)
            C(id).GetComponent<Solitaire2Card>().Reveal();
    }

    /// <summary>
    /// Two months' worth of cards shows the id-to-month mapping: id 0 is January and 44 to 47 are
    /// December, four ids per month.
    /// </summary>
    [Fact]
    public void AGameSetNearItsEndIsWonWithDragsAndItsBestScoreKept()
    {
        string data = Play.NewData();
        Play.Start("Home", 1, data);
        Play.Run("click OtherGamesBtn", "click AdvancedSolitaireBtn", "wait 4");
        controller = Engine.FindObject("Solitaire2Controller").GetComponent<Solitaire2Controller>();
        Assert.Equal(28, controller.columns.ConvertAll(c => c.Cards.Count).Sum());

        // January to November on the four foundations; the Decembers left on the table and in the waste.
        Clear();
        // With id % 4, foundation 1 gets 0, 4, … 40 and foundation 4 gets 3, 7, … 43, so Cards 40
        // to 43 are the tops the Decembers are dragged onto.
        for (int id = 0; id < 44; id++)
            controller.foundations[id % 4].Add(Take(id));
        ToColumn(0, 44, true);
        ToColumn(1, 47, false);
        ToColumn(1, 46, true);
        controller.waste.Add(Take(45));
        Play.Run("wait 1");

        // Moving a December into an empty column scores 0 in DropsFollowTheMonthRules, so the 5
        // checked next comes from clicking Card47 to turn it over.
        Play.Run("drag Card46 Column3/EmptyColumn", "wait 1", "click Card47", "wait 1");
        Assert.Equal("Column3", Parent(46));
        Assert.Contains("Score 5\"", Play.Run("show ScoreTxt"));
        // Each drop onto a foundation adds 10: 5 + 3 × 10 = 35.
        Play.Run("drag Card44 Card40", "wait 1", "drag Card45 Card41", "wait 1", "drag Card46 Card42", "wait 1");
        Assert.Contains("Score 35\"", Play.Run("show ScoreTxt"));
        Assert.DoesNotContain("VictoryTxt", Play.Run("show Canvas"));
        Play.Run("drag Card47 Card43", "wait 2");

        string canvas = Play.Run("show Canvas");
        Assert.Contains("VictoryTxt \"You win!\"", canvas);
        Assert.Contains("NewBestScoreTxt \"New record!\"", canvas);
        Assert.Contains("ReturnBtn [button]", canvas);
        // Takes the number right after "FinalScoreTxt \"Score " up to the next space. A plain 35 +
        // 10 would be 45, so a score above that shows some end-of-game bonus.
        int score = int.Parse(canvas.Split("FinalScoreTxt \"Score ")[1].Split(' ')[0]);
        Assert.True(score > 45);
        Assert.Contains("Best score: 0", canvas);
        Assert.Empty(Engine.Exceptions);

        // Same data folder, new run: the record shown must have been read back from the saved
        // files.
        Play.Start("Solitaire2", 2, data);
        Assert.Contains("RecordTxt \"Record " + score + "\"", Play.Run("show Canvas"));
    }

    // Column1: March up. Column2: February up under January up. Column3: March face down. Column4 empty.
    // Column5: December up. Foundation1: January; Foundation2 empty. Waste: February.
    [Theory]
    [InlineData("Card4 Card8", 4, "Column1", 0)]              // one month earlier onto a revealed card, with the card on it
    [InlineData("Card5 Card8", 5, "Column1", 5)]              // from the waste onto a column
    [InlineData("Card4 Card9", 4, "Column2", 0)]              // onto a face-down card
    [InlineData("Card0 Card8", 0, "Column2", 0)]              // not one month earlier
    [InlineData("Card0 Column4/EmptyColumn", 0, "Column2", 0)] // only a December opens a column
    [InlineData("Card44 Column4/EmptyColumn", 44, "Column4", 0)]
    [InlineData("Card0 Foundation2/EmptyColumn", 0, "Foundation2", 10)]
    [InlineData("Card44 Foundation2/EmptyColumn", 44, "Column5", 0)] // only a January opens a foundation
    [InlineData("Card5 Card1", 5, "Foundation1", 10)]         // one month later onto a foundation
    [InlineData("Card4 Card1", 4, "Column2", 0)]              // a card under another stays off the foundations
    [InlineData("Card8 Card1", 8, "Column1", 0)]              // not one month later
    public void DropsFollowTheMonthRules(string drag, int id, string parent, int points)
    {
        // The layout is built only from columns, foundation 1 and the waste, after a normal seed-1
        // deal has been cleared.
        StartDealt(Play.NewData());
        Clear();
        ToColumn(0, 8, true);
        ToColumn(1, 4, true);
        ToColumn(1, 0, true);
        ToColumn(2, 9, false);
        ToColumn(4, 44, true);
        controller.foundations[0].Add(Take(1));
        controller.waste.Add(Take(5));
        Play.Run("wait 1");
        // A refused drop must put the card back where it was, so its parent and position are kept
        // to compare within 1e-3.
        string from = Parent(id);
        Vector3 before = C(id).transform.position;

        Play.Run("drag " + drag, "wait 1");

        Assert.Equal(parent, Parent(id));
        if (parent == from)
            Assert.True((C(id).transform.position - before).magnitude < 1e-3f);
        // Card4 carries Card0 with it, so an accepted move makes column 1 read 8, 4, 0.
        if (id == 4)
            Assert.Equal(parent == "Column1" ? new[] { 8, 4, 0 } : new[] { 8 }, controller.columns[0].Cards.ConvertAll(c => c.id));
        Assert.Contains("Score " + points + "\"", Play.Run("show ScoreTxt"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheEmptyDeckTakesTheWasteBackAndDrawsAgain()
    {
        // 48 cards minus the 28 dealt leave 20 to draw. After each click, drawn holds the whole
        // waste in order.
        StartDealt(Play.NewData());
        List<int> drawn = new List<int>();
        while (controller.deck.Cards.Count > 0) {
            string click = "click Card" + controller.deck.Cards[controller.deck.Cards.Count - 1].id;
            // Under six cards, a quick second click draws only what the first one leaves.
            Play.Run(click, controller.deck.Cards.Count < 6 ? click : "wait 0", "wait 1");
            drawn = controller.waste.Cards.ConvertAll(c => c.id);
        }
        Assert.Equal(20, drawn.Count);

        // Clicking the emptied deck turns the waste back over and draws again at once: drawn[0..2]
        // go to the waste and the 17 others stay face down in their drawn order.
        Play.Run("click EmptyDeck", "wait 1");

        Assert.Equal(drawn.GetRange(0, 3), controller.waste.Cards.ConvertAll(c => c.id));
        Assert.Equal(drawn.GetRange(3, 17), controller.deck.Cards.ConvertAll(c => c.id));
        string deck = Play.Run("show Deck");
        Assert.DoesNotContain("face up", deck);
        Assert.Equal(17, deck.Split("face down").Length - 1);
        // Card drawn[10] is in the middle of the deck, yet the click draws the next three,
        // drawn[3..5], into the waste.
        Play.Run("click Card" + drawn[10], "wait 1");
        Assert.Equal(drawn.GetRange(0, 6), controller.waste.Cards.ConvertAll(c => c.id));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void APortraitScreenTurnsTheLayoutAndLandscapeItsButtonsBack()
    {
        StartDealt(Play.NewData());
        // Swaps width and height to switch to portrait; the positions and the 1.3 card scale below
        // are the expected portrait values.
        Play.Run("screen 720 1280", "wait 1");
        Assert.Equal(new Vector3(-24, 30, 44), controller.columns[0].transform.parent.localPosition);
        Assert.Equal(new Vector3(-4, 30, 47), controller.deck.transform.localPosition);
        Assert.Equal(1.3f, controller.columns[6].TopCard.transform.localScale.x, 3);
        Assert.Contains("QuitBtnPortrait [button]", Play.Run("show Canvas"));
        Play.Run("screen 1280 720", "wait 1");
        // Back in landscape, the portrait buttons are gone from the scene and the landscape ones
        // exist again.
        Assert.Null(Commands.Find("QuitBtnPortrait"));
        Assert.Null(Commands.Find("HelpBtnPortrait"));
        Assert.NotNull(Commands.Find("QuitBtn"));
        Assert.NotNull(Commands.Find("HelpBtn"));
    }
}
