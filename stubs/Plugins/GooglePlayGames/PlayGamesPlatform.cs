// Stand-in of the games-service plugin's platform: Activate makes it Unity's Social platform, with the
// client that src/GooglePlayGames/PlayGamesClientFactory hands it.
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Events;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;
        readonly IPlayGamesClient client;
        readonly PlayGamesLocalUser user;

        PlayGamesPlatform(IPlayGamesClient client)
        {
            this.client = client;
            user = new PlayGamesLocalUser(this);
        }

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null)
                    instance = new PlayGamesPlatform(PlayGamesClientFactory.GetPlatformPlayGamesClient(PlayGamesClientConfiguration.DefaultConfiguration));
                return instance;
            }
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        internal IPlayGamesClient Client => client;
        public ILocalUser localUser => user;
        public IRealTimeMultiplayerClient RealTime => client.GetRtmpClient();
        public IEventsClient Events => client.GetEventsClient();

        public void SignOut() => client.SignOut();
        public void ReportProgress(string achievementID, double progress, Action<bool> callback) => client.ReportProgress(achievementID, progress, callback);
        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback) => client.IncrementAchievement(achievementID, steps, callback);
        public void ReportScore(long score, string board, Action<bool> callback) => client.SubmitScore(board, score, callback);
        public void ShowAchievementsUI() => client.ShowAchievementsUI();
        public void ShowLeaderboardUI() => client.ShowLeaderboardUI();
    }

    public class PlayGamesLocalUser : ILocalUser
    {
        readonly PlayGamesPlatform platform;

        internal PlayGamesLocalUser(PlayGamesPlatform platform) { this.platform = platform; }

        public bool authenticated => platform.Client.IsAuthenticated();
        public string userName => platform.Client.GetUserDisplayName();
        /// <summary>
        /// The display name doubles as the id here, while the plugin's local user reports the
        /// player id, which is a separate value.
        /// </summary>
        public string id => userName;
        public Texture2D image => platform.Client.GetUserImage();

        public void Authenticate(Action<bool> callback) => platform.Client.Authenticate(callback);
    }
}
