// Stand-in of the games-service plugin: its basic API types. Those that src/GooglePlayGames names only in
// declarations are empty; the client interface holds what PlayGamesPlatform calls.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi.Events;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;

namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Only some of the plugin's codes are listed here, and they keep the plugin's numbers.
    /// </summary>
    public enum CommonStatusCodes { Success = 0, SignInRequired = 4, InternalError = 8, ApiNotConnected = 17 }
    public enum ResponseStatus { Success = 1, InternalError = -2, NotAuthorized = -3 }

    public class PlayerStats { }

    /// <summary>
    /// Holds no settings in this stub, unlike the plugin's configuration, which keeps the options
    /// set through its builder.
    /// </summary>
    public struct PlayGamesClientConfiguration
    {
        public static readonly PlayGamesClientConfiguration DefaultConfiguration = new PlayGamesClientConfiguration();
    }

    public interface IPlayGamesClient
    {
        void Authenticate(Action<bool> callback);
        bool IsAuthenticated();
        string GetUserDisplayName();
        Texture2D GetUserImage();
        void SignOut();
        void ReportProgress(string achievementId, double progress, Action<bool> callback);
        void IncrementAchievement(string achievementId, int steps, Action<bool> callback);
        void SubmitScore(string leaderboardId, long score, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
        IRealTimeMultiplayerClient GetRtmpClient();
        IEventsClient GetEventsClient();
    }

    /// <summary>The editor's client: nobody is ever signed in and nothing is reported.</summary>
    public class DummyClient : IPlayGamesClient
    {
        public void Authenticate(Action<bool> callback) => callback?.Invoke(false);
        public bool IsAuthenticated() => false;
        public string GetUserDisplayName() => "";
        public Texture2D GetUserImage() => null;
        public void SignOut() { }
        public void ReportProgress(string achievementId, double progress, Action<bool> callback) => callback?.Invoke(false);
        public void IncrementAchievement(string achievementId, int steps, Action<bool> callback) => callback?.Invoke(false);
        public void SubmitScore(string leaderboardId, long score, Action<bool> callback) => callback?.Invoke(false);
        public void ShowAchievementsUI() { }
        public void ShowLeaderboardUI() { }
        public IRealTimeMultiplayerClient GetRtmpClient() => null;
        public IEventsClient GetEventsClient() => null;
    }
}

namespace GooglePlayGames.BasicApi.Events
{
    public interface IEvent { }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation { }
    public class TurnBasedMatch { }

    /// <summary>
    /// Holds only an ID here, unlike the plugin's participant, which also has a display name and a
    /// status.
    /// </summary>
    public class Participant
    {
        public string ParticipantId { get; }

        internal Participant(string id) { ParticipantId = id; }
    }

    public interface RealTimeMultiplayerListener
    {
        void OnRoomSetupProgress(float percent);
        void OnRoomConnected(bool success);
        void OnLeftRoom();
        void OnParticipantLeft(Participant participant);
        void OnPeersConnected(string[] participantIds);
        void OnPeersDisconnected(string[] participantIds);
        void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data);
    }

    public interface IRealTimeMultiplayerClient
    {
        void CreateQuickGame(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener);
        void ShowWaitingRoomUI();
        List<Participant> GetConnectedParticipants();
        Participant GetSelf();
        void SendMessage(bool reliable, string participantId, byte[] data);
        void LeaveRoom();
    }
}

namespace GooglePlayGames.BasicApi.Nearby
{
    public class EndpointDetails { }
}
