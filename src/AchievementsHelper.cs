/*
 * Gives each game achievement one public method that either unlocks it or adds one step to it. All
 * of them pass through private helpers that do nothing unless the local user is signed in, and
 * that ignore the success flag the service returns. Unlocks go through Unity's Social API, which
 * GPGSConnection points at Play Games by activating PlayGamesPlatform. Step increments call
 * PlayGamesPlatform directly, because the Social API has no step call.
 */
using UnityEngine.SocialPlatforms;
using GooglePlayGames;

public static class AchievementsHelper
{
    /// <summary>
    /// Each string is sent as it is, so it must match an achievement id registered with the
    /// service. Each id must also be of the right kind: incremental for the Progression methods and
    /// standard for the Unlock methods.
    /// </summary>
    private static string A_GOOD_START_ID = "YOUR_ACHIEVEMENT_ID_A_GOOD_START";
    private static string HIKI_ID = "YOUR_ACHIEVEMENT_ID_HIKI";
    private static string GOKO_ID = "YOUR_ACHIEVEMENT_ID_GOKO";
    private static string KOI_KOI_COMBO_ID = "YOUR_ACHIEVEMENT_ID_KOI_KOI_COMBO";
    private static string HANAMI_DE_IPPAI_ID = "YOUR_ACHIEVEMENT_ID_HANAMI_DE_IPPAI";
    private static string TSUKIMI_DE_IPPAI_ID = "YOUR_ACHIEVEMENT_ID_TSUKIMI_DE_IPPAI";
    private static string KOIKOI_WINNER_ID = "YOUR_ACHIEVEMENT_ID_KOIKOI_WINNER";
    private static string KOIKOI_BEGINNER_ID = "YOUR_ACHIEVEMENT_ID_KOIKOI_BEGINNER";
    private static string KOI_KOI_EXPERT_ID = "YOUR_ACHIEVEMENT_ID_KOI_KOI_EXPERT";
    private static string KOI_KOI_MASTER_ID = "YOUR_ACHIEVEMENT_ID_KOI_KOI_MASTER";
    private static string ITS_ALL_ABOUT_LUCK_ID = "YOUR_ACHIEVEMENT_ID_ITS_ALL_ABOUT_LUCK";
    private static string ITS_ALL_ABOUT_LUCK_IN_PART_ID = "YOUR_ACHIEVEMENT_ID_ITS_ALL_ABOUT_LUCK_IN_PART";
    private static string BLUFFER_ID = "YOUR_ACHIEVEMENT_ID_BLUFFER";
    private static string RIBBONS_ID = "YOUR_ACHIEVEMENT_ID_RIBBONS";
    private static string ANIMALS_ID = "YOUR_ACHIEVEMENT_ID_ANIMALS";
    private static string INO_SHIKA_CHO_ID = "YOUR_ACHIEVEMENT_ID_INO_SHIKA_CHO";
    private static string KOI_KOI_FAN_ID = "YOUR_ACHIEVEMENT_ID_KOI_KOI_FAN";
    private static string STOPPER_ID = "YOUR_ACHIEVEMENT_ID_STOPPER";
    private static string KOIKOI_KOIKOI_KOIKOI_ID = "YOUR_ACHIEVEMENT_ID_KOIKOI_KOIKOI_KOIKOI";
    private static string THE_MOON_ID = "YOUR_ACHIEVEMENT_ID_THE_MOON";
    private static string SUPER_SCORE_ID = "YOUR_ACHIEVEMENT_ID_SUPER_SCORE";
    private static string I_HAVE_PLAYED_ONLINE_ID = "YOUR_ACHIEVEMENT_ID_I_HAVE_PLAYED_ONLINE";
    private static string TRUE_CARD_PLAYER_ID = "YOUR_ACHIEVEMENT_ID_TRUE_CARD_PLAYER";
    private static string ONLINE_KOIKOI_EXPERT_ID = "YOUR_ACHIEVEMENT_ID_ONLINE_KOIKOI_EXPERT";
    private static string CHALLENGE_ACCEPTED_ID = "YOUR_ACHIEVEMENT_ID_CHALLENGE_ACCEPTED";
    private static string SUPER_CHALLENGE_ID = "YOUR_ACHIEVEMENT_ID_SUPER_CHALLENGE";
    private static string A_BIG_CHALLENGE_ID = "YOUR_ACHIEVEMENT_ID_A_BIG_CHALLENGE";

    #region Achievements Helper Methods
    
    public static void UnlockAGoodStart()
    {
        AchievementsHelper.UnlockAchievement(AchievementsHelper.A_GOOD_START_ID);
    }

    public static void UnlockHiki()
    {
        AchievementsHelper.UnlockAchievement(AchievementsHelper.HIKI_ID);
    }

    public static void UnlockGoko()
    {
        AchievementsHelper.UnlockAchievement(AchievementsHelper.GOKO_ID);
    }

    public static void UnlockKoiKoiCombo()
    {
        AchievementsHelper.UnlockAchievement(AchievementsHelper.KOI_KOI_COMBO_ID);
    }

    public static void UnlockHanamiDeIppai()
    {
        AchievementsHelper.UnlockAchievement(AchievementsHelper.HANAMI_DE_IPPAI_ID);
    }

    public static void UnlockTsukimiDeIppai()
    {
        AchievementsHelper.UnlockAchievement(AchievementsHelper.TSUKIMI_DE_IPPAI_ID);
    }

    /// <summary>
    /// Adds one step per call, and the service unlocks the achievement once its registered step
    /// total is reached.
    /// </summary>
    public static void KoiKoiWinnerProgression()
    {
        AchievementsHelper.IncrementAchievement(AchievementsHelper.KOIKOI_WINNER_ID, 1);
    }

    public static void KoiKoiBeginnerProgression()
    {
        AchievementsHelper.IncrementAchievement(AchievementsHelper.KOIKOI_BEGINNER_ID, 1);
    }

    public static void UnlockKoiKoiExpert()
    {
        AchievementsHelper.UnlockAchievement(AchievementsHelper.KOI_KOI_EXPERT_ID);
    }

    public static void UnlockKoiKoiMaster()
    {
        AchievementsHelper.UnlockAchievement(AchievementsHelper.KOI_KOI_MASTER_ID);
    }

    public static void UnlockItsAllAboutLuck()
    {
        AchievementsHelper.UnlockAchievement(AchievementsHelper.ITS_ALL_ABOUT_LUCK_ID);
    }

    public static void UnlockItsAllAboutLuckInPart()
    {
        AchievementsHelper.UnlockAchievement(AchievementsHelper.ITS_ALL_ABOUT_LUCK_IN_PART_ID);
    }

    public static void UnlockBluffer()
    {
        AchievementsHelper.UnlockAchievement(AchievementsHelper.BLUFFER_ID);
    }

    /// <summary>
    /// Like the other Progression methods, this counts one step per call, so a caller counting
    /// several items must call it once for each.
    /// </summary>
    public static void RibbonsProgression()
    {
        AchievementsHelper.IncrementAchievement(AchievementsHelper.RIBBONS_ID, 1);
    }

    public static void AnimalsProgression()
    {
        AchievementsHelper.IncrementAchievement(AchievementsHelper.ANIMALS_ID, 1);
    }

    public static void UnlockInoShikaCho()
    {
        AchievementsHelper.UnlockAchievement(AchievementsHelper.INO_SHIKA_CHO_ID);
    }

    public static void KoiKoiFanProgression()
    {
        AchievementsHelper.IncrementAchievement(AchievementsHelper.KOI_KOI_FAN_ID, 1);
    }

    public static void StopperProgression()
    {
        AchievementsHelper.IncrementAchievement(AchievementsHelper.STOPPER_ID, 1);
    }

    public static void KoiKoiKoiKoiKoiKoiProgression()
    {
        AchievementsHelper.IncrementAchievement(AchievementsHelper.KOIKOI_KOIKOI_KOIKOI_ID, 1);
    }

    public static void TheMoonProgression()
    {
        AchievementsHelper.IncrementAchievement(AchievementsHelper.THE_MOON_ID, 1);
    }

    public static void UnlockSuperScore()
    {
        AchievementsHelper.UnlockAchievement(AchievementsHelper.SUPER_SCORE_ID);
    }

    public static void UnlockIHavePlayedOnline()
    {
        AchievementsHelper.UnlockAchievement(AchievementsHelper.I_HAVE_PLAYED_ONLINE_ID);
    }

    public static void TrueCardPlayerProgression()
    {
        AchievementsHelper.IncrementAchievement(AchievementsHelper.TRUE_CARD_PLAYER_ID, 1);
    }

    public static void OnlineKoiKoiExpertProgression()
    {
        AchievementsHelper.IncrementAchievement(AchievementsHelper.ONLINE_KOIKOI_EXPERT_ID, 1);
    }

    public static void UnlockChallengeAccepted()
    {
        AchievementsHelper.UnlockAchievement(AchievementsHelper.CHALLENGE_ACCEPTED_ID);
    }

    public static void UnlockSuperChallenge()
    {
        AchievementsHelper.UnlockAchievement(AchievementsHelper.SUPER_CHALLENGE_ID);
    }

    public static void UnlockABigChallenge()
    {
        AchievementsHelper.UnlockAchievement(AchievementsHelper.A_BIG_CHALLENGE_ID);
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Under Play Games, a 0% report reveals a hidden achievement without unlocking it.
    /// </summary>
    private static void RevealAchievement(string achievementId)
    {
        // Calls made while signed out are dropped rather than queued, so this class never sends
        // progress earned then.
        if (UnityEngine.Social.localUser.authenticated)
            UnityEngine.Social.ReportProgress(achievementId, 0, (bool success) => {});
    }

    private static void UnlockAchievement(string achievementId)
    {
        // 100 is a percentage and means a full unlock; the callback discards the result, so a
        // failed report goes unnoticed.
        if (UnityEngine.Social.localUser.authenticated)
            UnityEngine.Social.ReportProgress(achievementId, 100, (bool success) => {});
    }

    private static void IncrementAchievement(string achievementId, int steps)
    {
        if (UnityEngine.Social.localUser.authenticated)
        {
            // The steps value is passed through unchanged, and every public method here passes 1.
            PlayGamesPlatform.Instance.IncrementAchievement(achievementId, steps, (bool success) => {});
        }
    }

    #endregion
}
