// Stand-in of the games-service plugin's device client. No service is reached: sign-in succeeds as the
// user the host program names, and achievements, scores and events are printed and kept in memory.
// Online matches go through RealTimeClient, which links two copies of the program on this machine.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Events;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;

namespace GooglePlayGames.Native
{
    public class NativeClient : IPlayGamesClient, IEventsClient
    {
        /// <summary>Host side: who signs in, and the loopback port of online matches.</summary>
        public static string UserName = "player";
        public static int Port = 7777;

        bool signedIn;
        readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
        readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        readonly Dictionary<string, uint> events = new Dictionary<string, uint>();
        readonly RealTimeClient realTime = new RealTimeClient();

        /// <summary>
        /// Both arguments are ignored here, while the plugin's own client keeps the configuration
        /// and the platform hooks and uses them to sign in.
        /// </summary>
        internal NativeClient(PlayGamesClientConfiguration config, IClientImpl clientImpl) { }

        public void Authenticate(Action<bool> callback)
        {
            signedIn = true;
            Console.WriteLine("[games] signed in as " + UserName);
            callback?.Invoke(true);
        }

        public bool IsAuthenticated() => signedIn;
        public string GetUserDisplayName() => signedIn ? UserName : "";
        public Texture2D GetUserImage() => signedIn ? new Texture2D { name = UserName + "_avatar" } : null;

        public void SignOut()
        {
            signedIn = false;
            Console.WriteLine("[games] signed out");
        }

        /// <summary>
        /// No achievement id is checked here: any id is kept, and the callback gets true whenever
        /// the user is signed in. The service fails an id it does not know.
        /// </summary>
        public void ReportProgress(string achievementId, double progress, Action<bool> callback)
        {
            if (signedIn) {
                achievements[achievementId] = Math.Max(progress, achievements.GetValueOrDefault(achievementId));
                Console.WriteLine("[games] achievement " + achievementId + " " + progress + "%");
            }
            callback?.Invoke(signedIn);
        }

        public void IncrementAchievement(string achievementId, int steps, Action<bool> callback)
        {
            if (signedIn) {
                achievements[achievementId] = achievements.GetValueOrDefault(achievementId) + steps;
                Console.WriteLine("[games] achievement " + achievementId + " +" + steps + " step(s)");
            }
            callback?.Invoke(signedIn);
        }

        public void SubmitScore(string leaderboardId, long score, Action<bool> callback)
        {
            if (signedIn) {
                scores[leaderboardId] = Math.Max(score, scores.GetValueOrDefault(leaderboardId));
                Console.WriteLine("[games] score " + score + " on " + leaderboardId);
            }
            callback?.Invoke(signedIn);
        }

        /// <summary>
        /// This prints the kept achievements to the console, where the plugin opens the service's
        /// own achievements screen. The leaderboard call below does the same with scores.
        /// </summary>
        public void ShowAchievementsUI()
        {
            Console.WriteLine("[games] achievements: " + (achievements.Count == 0 ? "none" : string.Join(", ", achievements.Select(a => a.Key + "=" + a.Value))));
        }

        public void ShowLeaderboardUI()
        {
            Console.WriteLine("[games] leaderboards: " + (scores.Count == 0 ? "none" : string.Join(", ", scores.Select(s => s.Key + "=" + s.Value))));
        }

        public IRealTimeMultiplayerClient GetRtmpClient() => realTime;
        public IEventsClient GetEventsClient() => this;

        public void IncrementEvent(string eventId, uint stepsToIncrement)
        {
            if (!signedIn)
                return;
            events[eventId] = events.GetValueOrDefault(eventId) + stepsToIncrement;
            Console.WriteLine("[games] event " + eventId + " +" + stepsToIncrement);
        }

        public void FetchAllEvents(DataSource source, Action<ResponseStatus, List<IEvent>> callback)
        {
            callback(signedIn ? ResponseStatus.Success : ResponseStatus.NotAuthorized, events.Select(e => (IEvent)new CountedEvent(e.Key, e.Value)).ToList());
        }

        public void FetchEvent(DataSource source, string eventId, Action<ResponseStatus, IEvent> callback)
        {
            callback(signedIn ? ResponseStatus.Success : ResponseStatus.NotAuthorized, new CountedEvent(eventId, events.GetValueOrDefault(eventId)));
        }

        class CountedEvent : IEvent
        {
            internal readonly string id;
            internal readonly uint count;

            internal CountedEvent(string id, uint count) { this.id = id; this.count = count; }
        }
    }
}

namespace GooglePlayGames.Native.PInvoke
{
    public class PlatformConfiguration { }
}

namespace GooglePlayGames.Native.Cwrapper { }

namespace GooglePlayGames.Android
{
    using GooglePlayGames.Native.PInvoke;

    /// <summary>The device's own hooks: there is no device here, so none of them can run.</summary>
    internal class AndroidClient : IClientImpl
    {
        public TokenClient CreateTokenClient(string playerId, bool reset) => throw new NotSupportedException("no device");
        public PlatformConfiguration CreatePlatformConfiguration() => throw new NotSupportedException("no device");
        public void GetPlayerStats(IntPtr apiClientPtr, Action<CommonStatusCodes, PlayerStats> callback) => callback(CommonStatusCodes.ApiNotConnected, null);
    }
}

namespace GooglePlayGames.OurUtils
{
    public static class Logger
    {
        public static void d(string msg)
        {
            if (PlayGamesPlatform.DebugLogEnabled)
                UnityEngine.Debug.Log(" *** [Play Games Plugin] DEBUG: " + msg);
        }
    }
}
