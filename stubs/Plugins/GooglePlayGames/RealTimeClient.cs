// Stand-in of the games-service plugin's real-time matches: two copies of the program on this machine
// meet on 127.0.0.1 at NativeClient.Port. The first to arrive listens and is the host (the first
// participant), the second connects; participant ids are the user names. Messages are length-prefixed
// frames, handed to the listener on the frame loop in the order they came.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;

namespace GooglePlayGames.Native
{
    internal class RealTimeClient : IRealTimeMultiplayerClient
    {
        readonly object gate = new object();
        List<Participant> participants = new List<Participant>();
        Participant self;
        string peerId;
        TcpListener server;
        TcpClient link;
        bool leaving;
        RealTimeMultiplayerListener roomListener;

        /// <summary>
        /// The opponent counts and the variant are ignored, so a room always pairs this program
        /// with exactly one other. The service matches players by these values.
        /// </summary>
        public void CreateQuickGame(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener)
        {
            LeaveQuietly();
            leaving = false;
            roomListener = listener;
            Engine.Paced = true;
            self = new Participant(NativeClient.UserName);
            participants = new List<Participant>();
            Engine.Post(() => listener.OnRoomSetupProgress(20f));
            new Thread(() => Connect(listener)) { IsBackground = true }.Start();
        }

        void Connect(RealTimeMultiplayerListener listener)
        {
            TcpClient client;
            bool host;
            try {
                TcpListener s = new TcpListener(IPAddress.Loopback, NativeClient.Port);
                s.Start();
                lock (gate)
                    server = s;
                Console.WriteLine("[games] waiting for an opponent on port " + NativeClient.Port);
                client = s.AcceptTcpClient();
                s.Stop();
                host = true;
            } catch (SocketException) {
                if (leaving)
                    return;
                try {
                    client = new TcpClient();
                    client.Connect(IPAddress.Loopback, NativeClient.Port);
                    host = false;
                } catch (SocketException e) {
                    Console.WriteLine("[games] no room: " + e.Message);
                    Engine.Post(() => { Engine.Paced = false; listener.OnRoomConnected(false); });
                    return;
                }
            } catch (ObjectDisposedException) {
                return;
            }
            NetworkStream stream = client.GetStream();
            Write(stream, Encoding.UTF8.GetBytes(self.ParticipantId));
            byte[] name = Read(stream);
            if (name == null)
                return;
            string other = Encoding.UTF8.GetString(name);
            lock (gate) {
                link = client;
                peerId = other;
                participants = host
                    ? new List<Participant> { self, new Participant(other) }
                    : new List<Participant> { new Participant(other), self };
            }
            Console.WriteLine("[games] room joined with " + other + (host ? " (host)" : ""));
            Engine.Post(() => listener.OnRoomSetupProgress(100f));
            Engine.Post(() => listener.OnRoomConnected(true));
            while (true) {
                byte[] data = Read(stream);
                if (data == null)
                    break;
                // Every message is reported as reliable, whatever flag the sender passed.
                Engine.Post(() => listener.OnRealTimeMessageReceived(true, other, data));
            }
            bool left;
            lock (gate) {
                left = leaving || link != client;
                if (link == client)
                    link = null;
            }
            if (!left)
                Engine.Post(() => listener.OnPeersDisconnected(new[] { other }));
        }

        static void Write(Stream stream, byte[] data)
        {
            byte[] frame = new byte[4 + data.Length];
            frame[0] = (byte)(data.Length >> 24);
            frame[1] = (byte)(data.Length >> 16);
            frame[2] = (byte)(data.Length >> 8);
            frame[3] = (byte)data.Length;
            Array.Copy(data, 0, frame, 4, data.Length);
            stream.Write(frame, 0, frame.Length);
        }

        static byte[] Read(Stream stream)
        {
            try {
                byte[] head = ReadExactly(stream, 4);
                if (head == null)
                    return null;
                int length = head[0] << 24 | head[1] << 16 | head[2] << 8 | head[3];
                return ReadExactly(stream, length);
            } catch (IOException) {
                return null;
            } catch (ObjectDisposedException) {
                return null;
            }
        }

        static byte[] ReadExactly(Stream stream, int length)
        {
            byte[] data = new byte[length];
            int read = 0;
            while (read < length) {
                int n = stream.Read(data, read, length - read);
                if (n <= 0)
                    return null;
                read += n;
            }
            return data;
        }

        /// <summary>
        /// This only prints a line, where the service shows its own waiting-room screen.
        /// </summary>
        public void ShowWaitingRoomUI() => Console.WriteLine("[games] waiting room");

        public List<Participant> GetConnectedParticipants()
        {
            lock (gate)
                return new List<Participant>(participants);
        }

        public Participant GetSelf() => self;

        /// <summary>
        /// The reliable flag is ignored: every message goes over the one TCP connection, so none is
        /// lost or reordered, and an id other than the peer's is dropped silently. The service may
        /// lose unreliable messages.
        /// </summary>
        public void SendMessage(bool reliable, string participantId, byte[] data)
        {
            lock (gate) {
                if (link == null || participantId != peerId)
                    return;
                try {
                    Write(link.GetStream(), (byte[])data.Clone());
                } catch (IOException) {
                } catch (ObjectDisposedException) {
                }
            }
        }

        public void LeaveRoom()
        {
            RealTimeMultiplayerListener listener = roomListener;
            roomListener = null;
            LeaveQuietly();
            Console.WriteLine("[games] left the room");
            if (listener != null)
                Engine.Post(listener.OnLeftRoom);
        }

        void LeaveQuietly()
        {
            Engine.Paced = false;
            lock (gate) {
                leaving = true;
                server?.Stop();
                server = null;
                link?.Close();
                link = null;
                participants = new List<Participant>();
            }
        }
    }
}
