/*
 * Two kinds of multiplayer test. The first runs two copies of the example as dotnet processes on
 * one loopback port, drives them through standard input, and parses their show output into path
 * maps. The others run one side in this process and play the other side by hand over TCP on the
 * loopback address. The hand-played side writes length-prefixed frames built by
 * KoiKoiMultiplayerMessageFormatter. NativeClient.Port and NativeClient.UserName are static, so
 * they are set before the Home scene starts, and Leave puts the user name back.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using GooglePlayGames.Native;
using UnityEngine;
using Xunit;

public class MultiplayerTests
{
    static int FreePort()
    {
        // Port 0 lets the system pick a free port; it is read and released for the test to use.
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    // ---- The job: two copies of the example, driven through their input and output ----

    /// <summary>One copy of the example; Look runs commands and returns what it printed, parsed from its show trees.</summary>
    sealed class Copy : IDisposable
    {
        readonly Process process;
        public readonly string User;
        public Dictionary<string, string> Seen = new Dictionary<string, string>();
        public Dictionary<string, string> Before = new Dictionary<string, string>();

        public Copy(string user, int port, int seed)
        {
            User = user;
            string dll = Path.Combine(AppContext.BaseDirectory, "example.dll");
            ProcessStartInfo info = new ProcessStartInfo("dotnet") {
                RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false
            };
            // Each copy gets its own data folder, port, user and seed as command-line arguments.
            foreach (string a in new[] { dll, "--port", port.ToString(), "--user", user, "--data", Play.NewData(), "--seed", seed.ToString() })
                info.ArgumentList.Add(a);
            process = Process.Start(info);
        }

        public void Send(params string[] commands)
        {
            // Appending "show __end__" asks for an object that does not exist; its "no object
            // __end__" reply marks the end of this batch for Read.
            foreach (string c in commands.Append("show __end__"))
                process.StandardInput.WriteLine(c);
            process.StandardInput.Flush();
        }

        /// <summary>Reads to the end of what Send asked; the shown objects become paths (Canvas/ScorePanel/ResultTxt) with their line.</summary>
        public void Read()
        {
            // The previous look is kept in Before, so StillShown can require an object on two
            // reads in a row.
            Before = Seen;
            Seen = new Dictionary<string, string>();
            List<string> path = new List<string>();
            string line;
            while ((line = process.StandardOutput.ReadLine()) != null && !line.StartsWith("no object __end__")) {
                // Lines starting with ">" or "[", and blank lines, are not tree lines and are
                // skipped.
                if (line.StartsWith(">") || line.StartsWith("[") || line.Trim().Length == 0)
                    continue;
                // Two spaces of indent make one level. For example, "Canvas", then "  ScorePanel",
                // then "    ResultTxt" give the key Canvas/ScorePanel/ResultTxt.
                int depth = (line.Length - line.TrimStart().Length) / 2;
                string name = line.Trim().Split(' ')[0];
                path = path.Take(depth).Append(name).ToList();
                Seen[string.Join("/", path)] = line.Trim();
            }
            // A null line means the output ended before the end marker appeared.
            Assert.NotNull(line);
        }

        public bool Shown(string path) => Seen.ContainsKey(path);
        public bool StillShown(string path) => Seen.ContainsKey(path) && Before.ContainsKey(path);
        /// <summary>
        /// Returns the text between the first pair of quotes, or null if the object is unseen or
        /// has no quoted text.
        /// </summary>
        public string Text(string path) => Seen.TryGetValue(path, out string l) && l.Contains('"') ? l.Split('"')[1] : null;
        public List<string> Under(string root, Dictionary<string, string> seen = null) =>
            (seen ?? Seen).Keys.Where(k => k.StartsWith(root + "/") && k.Count(c => c == '/') == 1).Select(k => k.Substring(root.Length + 1)).ToList();
        /// <summary>
        /// Formatted as own coins, a slash, then the opponent's coins.
        /// </summary>
        public string Coins => Text("Canvas/UIBaseElements/PlayerCoinsPanel/PlayerCoinsTxt") + "/" + Text("Canvas/UIBaseElements/OpponentCoinsPanel/OpponentCoinsTxt");

        public void Dispose()
        {
            // Asks the copy to quit and closes its input, killing it if it has not exited after 10
            // s. Errors are ignored, since the process may already be gone.
            try {
                process.StandardInput.WriteLine("quit");
                process.StandardInput.Close();
                if (!process.WaitForExit(10000))
                    process.Kill();
            } catch (Exception) {
            }
            process.Dispose();
        }
    }

    static void Both(Copy[] copies, params string[] commands)
    {
        // All copies receive their commands before any is read, so they run the batch side by
        // side.
        foreach (Copy c in copies)
            c.Send(commands);
        foreach (Copy c in copies)
            c.Read();
    }

    // Each side acts on what it has seen on two looks in a row (a player's reaction time): it plays the
    // first hand card when its turn has come, picks the first table card offered and stops on a yaku.
    static void Act(Copy c)
    {
        if (c.StillShown("Canvas/ChooseACardPanel"))
            c.Send("click ChooseACardPanel/Card1");
        else if (c.StillShown("Canvas/YakuDialog/StopBtn"))
            c.Send("click StopBtn");
        else if (c.StillShown("Canvas/YourTurnPanel") && c.Under("Player").Count > 0 && c.Under("Player").SequenceEqual(c.Under("Player", c.Before)))
            c.Send("click Player/" + c.Under("Player")[0], "click Player/" + c.Under("Player")[0]);
        else
            return;
        // Reads only after a command was sent, so the copy's output stays in step with its
        // commands.
        c.Read();
    }

    [Fact]
    public void TwoCopiesPairPlayARoundAlikeAndTheOneLeftWhenTheOtherQuitsWins()
    {
        int port = FreePort();
        using Copy alice = new Copy("alice", port, 1), bob = new Copy("bob", port, 2);
        Copy[] both = { alice, bob };
        // Alice enters the multiplayer search one second before Bob.
        alice.Send("click MultiplayerBtn", "wait 1");
        alice.Read();
        bob.Send("click MultiplayerBtn");
        bob.Read();
        Both(both, "wait 8", "show");
        foreach (Copy c in both) {
            Copy other = c == alice ? bob : alice;
            // Once paired, each copy shows the online level label with its own name and the
            // other's name.
            Assert.Equal("Online", c.Text("Canvas/UIBaseElements/LevelTxt"));
            Assert.Equal(c.User, c.Text("Canvas/UIBaseElements/PlayerCoinsPanel/PlayerNameTxt"));
            Assert.Equal(other.User, c.Text("Canvas/UIBaseElements/OpponentCoinsPanel/OpponentNameTxt"));
        }

        // Round 1, to the start of round 2: each sees the other's cards played and taken.
        bool sameTable = false;
        Stopwatch clock = Stopwatch.StartNew();
        // Loops until both copies show round 2/6 with eight hand cards and eight table cards,
        // failing after 3 minutes.
        while (!both.All(c => c.Text("Canvas/UIBaseElements/RoundTxt") == "2/6" && c.Under("Player").Count == 8 && c.Under("Ba").Count == 8)) {
            Assert.True(clock.Elapsed < TimeSpan.FromMinutes(3), "round 1 did not end on both sides");
            Both(both, "wait 0.5", "show");
            // Sampled only when both copies show table cards and no yaku dialog. Because of |=,
            // one matching look is enough: Alice's captures must equal Bob's opponent captures and
            // the other way round, and must not be empty.
            if (both.All(c => c.Under("Ba").Count > 0 && !c.Shown("Canvas/YakuDialog")))
                sameTable |= alice.Under("PlayerZone").Count + alice.Under("OpponentZone").Count > 0
                    && alice.Under("PlayerZone").SequenceEqual(bob.Under("OpponentZone"))
                    && alice.Under("OpponentZone").SequenceEqual(bob.Under("PlayerZone"));
            foreach (Copy c in both)
                Act(c);
        }
        Both(both, "wait 1", "show");
        Assert.True(sameTable);
        Assert.Equal(alice.Under("Player"), bob.Under("Opponent"));
        Assert.Equal(alice.Under("Ba").OrderBy(n => n), bob.Under("Ba").OrderBy(n => n));
        string[] coins = alice.Coins.Split('/');
        // Coins are mirrored between the two views, and they total 200.
        Assert.Equal(coins[1] + "/" + coins[0], bob.Coins);
        Assert.Equal(200, int.Parse(coins[0]) + int.Parse(coins[1]));

        // Bob quits and is back at the main menu; Alice is told he left, wins three seconds later,
        // and reaches the main menu after seven more.
        bob.Send("click QuitBtn", "click QuitPanel/ButtonYes", "wait 1", "show");
        bob.Read();
        Assert.True(bob.Shown("Canvas/MainPanel/MultiplayerBtn"));
        Both(both, "wait 1", "show");
        Assert.Equal("Your opponent has left the game.", alice.Text("Canvas/OpponentLeftPanel/Text"));
        Both(both, "wait 3", "show");
        Assert.Equal("Victory!", alice.Text("Canvas/ScorePanel/ResultTxt"));
        Both(both, "wait 7", "show");
        Assert.True(alice.Shown("Canvas/MainPanel/MultiplayerBtn"));
    }

    // ---- The guest in this process, against a host played by the test over the loopback link ----

    sealed class Host : IDisposable
    {
        readonly TcpListener listener;
        TcpClient link;

        public Host(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
        }

        /// <summary>
        /// Blocks until the guest connects, sends the host name as the first raw UTF-8 frame, then
        /// reads one frame back. That frame's length is the last of its 4 header bytes.
        /// </summary>
        public void Accept()
        {
            link = listener.AcceptTcpClient();
            Frame(Encoding.UTF8.GetBytes("alice"));
            byte[] head = new byte[4];
            link.GetStream().ReadExactly(head);
            link.GetStream().ReadExactly(new byte[head[3]]);
        }

        /// <summary>
        /// Pauses 100 ms after each frame before the test runs the game on.
        /// </summary>
        public void Frame(byte[] data)
        {
            Send(link.GetStream(), data);
            Thread.Sleep(100);
        }

        public void Dispose()
        {
            link?.Close();
            listener.Stop();
        }
    }

    /// <summary>Writes one short frame as the real-time link does: its length, then the bytes.</summary>
    static void Send(Stream link, byte[] data) => link.Write(new byte[] { 0, 0, 0, (byte)data.Length }.Concat(data).ToArray());

    static Host JoinAsGuest()
    {
        // The listener starts before the client is sent to the same port, so the guest's
        // connection can be accepted.
        int port = FreePort();
        Host host = new Host(port);
        NativeClient.Port = port;
        NativeClient.UserName = "bob";
        Play.Start("Home", 1, Play.NewData());
        Play.Run("click MultiplayerBtn");
        Engine.Paced = false;
        // Accept blocks until the Multiplayer click has led this process to connect.
        host.Accept();
        Thread.Sleep(100);
        Play.Run("wait 1");
        Assert.Equal("KoiKoiMultiplayer", Engine.SceneName);
        // The host's name, then an initialisation with 100 coins each and 6 rounds, open the game
        // on the guest.
        host.Frame(KoiKoiMultiplayerMessageFormatter.PlayerNameMessage("alice"));
        host.Frame(KoiKoiMultiplayerMessageFormatter.InitialisationMessage(100, 100, 6));
        return host;
    }

    static void Leave(Host host)
    {
        Play.Run("click QuitBtn", "click QuitPanel/ButtonYes", "wait 1");
        host.Dispose();
        // Puts back "player", the user name the Home tests expect.
        NativeClient.UserName = "player";
        Assert.Equal("Home", Engine.SceneName);
    }

    /// <summary>
    /// Looked up by object name on each use, so it follows a reloaded scene.
    /// </summary>
    static KoiKoiMultiplayerController Controller => Engine.FindObject("GameController").GetComponent<KoiKoiMultiplayerController>();
    static List<int> Ids(CardStack s) => s.Cards.Select(c => c.Id).ToList();

    // A deck: the oya cards (round 1), then the host's hand, the guest's, the table and the draw pile.
    static List<int> Deck(int[] oya, int[] host, int[] guest, int[] ba, params int[] draw)
    {
        // Any ids not listed are appended in ascending order, giving all 48 cards.
        List<int> d = oya.Concat(host).Concat(guest).Concat(ba).Concat(draw).ToList();
        return d.Concat(Enumerable.Range(0, 48).Except(d)).ToList();
    }

    static readonly int[] HostHand = { 8, 12, 16, 20, 24, 28, 36, 40 };
    static readonly int[] GuestHand = { 13, 17, 21, 25, 29, 37, 41, 44 };
    static readonly int[] Table = { 9, 33, 2, 6, 14, 18, 22, 26 };

    [Fact]
    public void TheNextRoundsDeckComingBeforeTheGuestsOwnEndOfRoundWaitsForItAndTheHostScoresFromZero()
    {
        Host host = JoinAsGuest();
        try {
            // The oya cards 1 and 47 come first; 32 is the first card of the draw pile.
            host.Frame(KoiKoiMultiplayerMessageFormatter.UpdateDeckMessage(Deck(new[] { 1, 47 }, HostHand, GuestHand, Table, 32)));
            Play.Run("wait 10");
            // The host (January against December: oya) takes 9 with 8, then 33 with the drawn 32: Hanami.
            host.Frame(KoiKoiMultiplayerMessageFormatter.PlayCardMessage(8));
            Play.Run("wait 8");
            Assert.Equal("HanamiDeIppai (3 pts)", Play.Text("YakuDialog/YakuTxt1"));
            // The yaku is the host's, so the guest's dialog shows no stop button.
            Assert.False(Commands.Find("YakuDialog/StopBtn").activeInHierarchy);
            List<int> next = Deck(new int[0], HostHand, GuestHand, Table, 32);
            host.Frame(KoiKoiMultiplayerMessageFormatter.StopMessage());
            // The stop and the next round's deck are sent together, before the guest has finished
            // its own end of round.
            host.Frame(KoiKoiMultiplayerMessageFormatter.UpdateDeckMessage(next));
            Play.Run("wait 8");

            KoiKoiMultiplayerController c = Controller;
            // The host's 3 points move 3 coins from the guest's 100 to the host.
            Assert.Equal(97, c.player.Coins);
            Assert.Equal(103, c.opponent.Coins);
            Assert.Equal("97", Play.Text("PlayerCoinsTxt"));
            Assert.Equal("2/6", Play.Text("RoundTxt"));
            // The guest's hand is the eight cards after the host's in the new deck, and the table
            // is the next eight.
            Assert.Equal(next.Skip(8).Take(8), Ids(c.player.Hand));
            Assert.Equal(next.Skip(16).Take(8).OrderBy(i => i), Ids(c.ba).OrderBy(i => i));
            Assert.True(c.opponent.MustPlay);
            // Round 2: the same 3 points on the host's first turn are a new yaku.
            host.Frame(KoiKoiMultiplayerMessageFormatter.PlayCardMessage(8));
            Play.Run("wait 8");
            Assert.True(Play.Shown("YakuDialog"));
            Assert.False(c.player.MustPlay);
            Assert.Empty(Engine.Exceptions);
        } finally {
            Leave(host);
        }
    }

    [Theory]
    [InlineData(true, false)]   // four cards of one month in the host's hand; the new deck comes after the guest got there
    [InlineData(false, true)]   // four pairs on the table; the new deck comes before
    public void ARedealDealsTheGuestFromTheHostsNewDeck(bool hand, bool early)
    {
        Host host = JoinAsGuest();
        try {
            int[] hostHand = hand ? new[] { 4, 5, 6, 7, 12, 20, 24, 28 } : HostHand;
            // With an empty table list, the table is dealt from the unlisted remainder; otherwise
            // the table holds four pairs.
            int[] ba = hand ? new int[0] : new[] { 0, 1, 4, 5, 34, 35, 38, 39 };
            host.Frame(KoiKoiMultiplayerMessageFormatter.UpdateDeckMessage(Deck(new[] { 2, 47 }, hostHand, GuestHand, ba)));
            List<int> next = Deck(new int[0], HostHand, GuestHand, Table);
            if (early)
                host.Frame(KoiKoiMultiplayerMessageFormatter.UpdateDeckMessage(next));
            Play.Run("wait 15");
            // When the deck is late, the guest waits with an empty hand and table until it
            // arrives.
            if (!early) {
                KoiKoiMultiplayerController waiting = Controller;
                Assert.Empty(waiting.player.Hand.Cards);
                Assert.Empty(waiting.ba.Cards);
                host.Frame(KoiKoiMultiplayerMessageFormatter.UpdateDeckMessage(next));
                Play.Run("wait 5");
            }
            KoiKoiMultiplayerController c = Controller;
            Assert.Equal(HostHand, Ids(c.opponent.Hand));
            Assert.Equal(GuestHand, Ids(c.player.Hand));
            Assert.Equal(Table.OrderBy(i => i), Ids(c.ba).OrderBy(i => i));
            // 48 cards less two hands and the table leave 24 to draw.
            Assert.Equal(24, c.deck.Cards.Count);
            Assert.True(c.opponent.MustPlay);
            Assert.Empty(Engine.Exceptions);
        } finally {
            Leave(host);
        }
    }

    [Fact]
    public void TheHostStartsTheGameOnceWhenTheGuestAnswersTwoNameRequestsLate()
    {
        int port = FreePort();
        NativeClient.Port = port;
        Play.Start("Home", 1, Play.NewData());
        Play.Run("click MultiplayerBtn");
        Engine.Paced = false;
        using TcpClient guest = new TcpClient();
        // Retries every 100 ms while the listener is not up yet; after 50 attempts the socket
        // error is no longer caught.
        for (int i = 0; !guest.Connected; i++)
            try { guest.Connect(IPAddress.Loopback, port); } catch (SocketException) when (i < 50) { Thread.Sleep(100); }
        NetworkStream link = guest.GetStream();
        List<char> got = new List<char>();
        void Frame(byte[] data) => Send(link, data);
        // Drains every waiting frame and records its first byte, the message kind.
        void Read() {
            while (link.DataAvailable) {
                byte[] head = new byte[4];
                link.ReadExactly(head);
                byte[] data = new byte[head[3]];
                link.ReadExactly(data);
                got.Add((char)data[0]);
            }
        }
        // Sends the name as a raw first frame, as the Host class does from the other side.
        Frame(Encoding.UTF8.GetBytes("bob"));
        Thread.Sleep(100);
        Play.Run("wait 2");
        Assert.Equal("KoiKoiMultiplayer", Engine.SceneName);
        Frame(KoiKoiMultiplayerMessageFormatter.PlayerNameMessage("bob"));
        // Two late name answers must still lead to a single initialisation message and a single
        // deck message.
        Frame(KoiKoiMultiplayerMessageFormatter.PlayerNameMessage("bob"));
        Thread.Sleep(100);
        Play.Run("wait 3");
        Thread.Sleep(100);
        Read();
        Assert.Equal(1, got.Count(m => m == 'I'));
        Assert.Equal(1, got.Count(m => m == 'D'));
        Play.Run("click QuitBtn", "click QuitPanel/ButtonYes", "wait 1");
        Assert.Equal("Home", Engine.SceneName);
    }

    [Fact]
    public void ARoomThatCannotBeReachedShowsTheConnectionError()
    {
        // The port is taken (bound, not listening): this copy can neither wait on it nor connect.
        int port = FreePort();
        using Socket taken = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        taken.Bind(new IPEndPoint(IPAddress.Loopback, port));
        taken.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, false);
        NativeClient.Port = port;
        Play.Start("Home", 1, Play.NewData());
        Play.Run("click MultiplayerBtn", "wait 1");
        // The loading panel shows the connection error instead of a game.
        Assert.Equal("Error : could not connect.", Play.Text("Canvas/LoadingMultiplayerPanel/Text"));
    }
}
