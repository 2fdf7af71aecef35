/*
 * Static helpers for Unity Ads in challenge mode. The plain ad is suppressed when the no-ads
 * product is owned. The outcome of the rewarded video decides whether the current challenge
 * continues or ends.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class KoiKoiChallengeAds
{
    public static void ShowSimpleAd(){
        if (Debug.isDebugBuild)
            Debug.Log("Simple Ad");
        if(!Purchaser.NoAdsIsBought() && Advertisement.IsReady())
            Advertisement.Show();
    }

    public static void ShowRewardedAd()
    {
        // The rewarded ad is offered even when no-ads is owned. If it is not ready, the challenge
        // ends at once.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions {resultCallback = HandleShowResult};
            Advertisement.Show("rewardedVideo", options);
        }else
            KoiKoiController.instance.koiKoiChallenge.EndChallenge();
    }

    private static void HandleShowResult(ShowResult result)
    {
        // Only a finished view grants AdBonus and resumes the challenge; a skipped or failed view
        // ends it.
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                KoiKoiController.instance.koiKoiChallenge.AdBonus();
                KoiKoiController.instance.ContinueChallenge();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                KoiKoiController.instance.koiKoiChallenge.EndChallenge();
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                KoiKoiController.instance.koiKoiChallenge.EndChallenge();
                break;
        }
    }
}
