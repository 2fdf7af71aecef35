/*
 * Chooses which games-service client to build: inside the Unity editor it returns a DummyClient,
 * and on a device it wraps the given configuration in a NativeClient backed by a new
 * AndroidClient.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.Native;
using UnityEngine;

namespace GooglePlayGames {
    internal class PlayGamesClientFactory {

        internal static IPlayGamesClient GetPlatformPlayGamesClient(
            PlayGamesClientConfiguration config) {
            if (Application.isEditor) {
                GooglePlayGames.OurUtils.Logger.d("Creating IPlayGamesClient in editor, using DummyClient.");
                return new DummyClient();
            }
            GooglePlayGames.OurUtils.Logger.d("Creating Android IPlayGamesClient Client");
            return new NativeClient(config, new GooglePlayGames.Android.AndroidClient());
        }
    }
}
