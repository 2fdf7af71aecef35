/*
 * Adds to two service events, and only while the local user is signed in: LevelCompleted adds one
 * to the level event, and KoiKoiChallengeCoinsCollected adds the given coin count to the coin
 * event. Nothing is reported back.
 */
using UnityEngine.SocialPlatforms;
using GooglePlayGames;

public static class EventsHelper
{
    private static string LEVEL_COMPLETED_ID = "YOUR_EVENT_ID_LEVEL_COMPLETED";
    private static string KOIKOI_CHALLENGE_COINS_COLLECTED_ID = "YOUR_EVENT_ID_KOIKOI_CHALLENGE_COINS_COLLECTED";

    #region Events Helper Methods
    
    public static void LevelCompleted(uint levelId)
    {
        if (UnityEngine.Social.localUser.authenticated)
        {
            // Calls made while signed out are dropped, not kept for later.
            PlayGamesPlatform.Instance.Events.IncrementEvent(EventsHelper.LEVEL_COMPLETED_ID, 1);
        }
    }

    public static void KoiKoiChallengeCoinsCollected(uint coins)
    {
        if (UnityEngine.Social.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.Events.IncrementEvent(EventsHelper.KOIKOI_CHALLENGE_COINS_COLLECTED_ID, coins);
        }
    }

    #endregion
}
