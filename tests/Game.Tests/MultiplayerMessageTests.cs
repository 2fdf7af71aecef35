/*
 * Checks the multiplayer byte format in both directions. Each message built by
 * KoiKoiMultiplayerMessageFormatter, when fed to KoiKoiMultiplayerMessageAnalyzer, calls exactly
 * one listener method with the values it was built from. Messages of an unknown kind, or of the
 * wrong length for their kind, call none. A Recorder listener logs each call as a short string
 * that the assertions compare, and a null listener must not throw.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class MultiplayerMessageTests
{
    class Recorder : KoiKoiMultiplayerUpdateListener
    {
        /// <summary>
        /// One entry per listener call, in call order, carrying the values received.
        /// </summary>
        public readonly List<string> Calls = new List<string>();

        public void SendName() => Calls.Add("SendName");
        public void InitialisationUpdateReceived(int hostCoins, int otherPlayerCoins, int nbRounds) => Calls.Add($"I {hostCoins} {otherPlayerCoins} {nbRounds}");
        public void PlayerNameReceived(string name) => Calls.Add("N " + name);
        public void DeckUpdateReceived(List<int> cardsId) => Calls.Add("D " + string.Join(",", cardsId));
        public void PlayCardReceived(int cardId) => Calls.Add("P " + cardId);
        public void ChooseCardFromBaReceived(int cardId) => Calls.Add("B " + cardId);
        public void KoiKoiReceived() => Calls.Add("K");
        public void StopReceived() => Calls.Add("S");
        public void LeftRoomConfirmed() => Calls.Add("left");
        public void PlayerLeftRoom(string participantId) => Calls.Add("gone " + participantId);
        public void StartLeftRoomCoroutine() => Calls.Add("leaving");
    }

    static List<string> Analyze(byte[] data)
    {
        Recorder r = new Recorder();
        // "peer" is the sender id passed along with the bytes; the Recorder collects whatever
        // calls they lead to.
        new KoiKoiMultiplayerMessageAnalyzer().Analyze(r, true, "peer", data);
        return r.Calls;
    }

    /// <summary>
    /// A full deck order, 47 down to 0, so a reversed or sorted decode would not match.
    /// </summary>
    static readonly List<int> Deck = Enumerable.Range(0, 48).Reverse().ToList();

    public static IEnumerable<object[]> EachKind()
    {
        yield return new object[] { KoiKoiMultiplayerMessageFormatter.AskForNameMessage(), "SendName" };
        yield return new object[] { KoiKoiMultiplayerMessageFormatter.InitialisationMessage(100, 90, 6), "I 100 90 6" };
        // A name with a non-ASCII letter must come back unchanged.
        yield return new object[] { KoiKoiMultiplayerMessageFormatter.PlayerNameMessage("Zoé"), "N Zoé" };
        yield return new object[] { KoiKoiMultiplayerMessageFormatter.UpdateDeckMessage(Deck), "D " + string.Join(",", Deck) };
        yield return new object[] { KoiKoiMultiplayerMessageFormatter.PlayCardMessage(47), "P 47" };
        yield return new object[] { KoiKoiMultiplayerMessageFormatter.ChooseCardFromBaMessage(12), "B 12" };
        yield return new object[] { KoiKoiMultiplayerMessageFormatter.KoiKoiMessage(), "K" };
        yield return new object[] { KoiKoiMultiplayerMessageFormatter.StopMessage(), "S" };
    }

    [Theory]
    [MemberData(nameof(EachKind))]
    public void EachMessageKindReachesItsHandlerWithItsValues(byte[] message, string expected)
    {
        Assert.Equal(new[] { expected }, Analyze(message));
    }

    [Theory]
    [InlineData(new byte[] { (byte)'P', 3, 4 })]
    [InlineData(new byte[] { (byte)'I', 100, 100 })]
    [InlineData(new byte[] { (byte)'D', 1, 2, 3 })]
    [InlineData(new byte[] { (byte)'K', 0 })]
    [InlineData(new byte[] { (byte)'X' })]
    public void MessagesOfTheWrongLengthOrKindAreIgnored(byte[] message)
    {
        Assert.Empty(Analyze(message));
    }

    [Fact]
    public void MessagesBeforeTheControllerListensAreDropped()
    {
        // No listener is attached yet; the test passes as long as Analyze does not throw.
        new KoiKoiMultiplayerMessageAnalyzer().Analyze(null, true, "peer", KoiKoiMultiplayerMessageFormatter.PlayCardMessage(3));
    }
}
