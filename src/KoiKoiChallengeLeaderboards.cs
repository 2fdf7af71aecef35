/*
 * Reports challenge progress to the Social API after every round and at the end of a challenge,
 * unlocking achievements at coin and round thresholds.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class KoiKoiChallengeLeaderboards : MonoBehaviour {
	private const String COINS_LEADERBOARD_ID = "COINS_LEADERBOARD_ID_PLACEHOLDER";
	private const String GAMES_LEADERBOARD_ID = "GAMES_LEADERBOARD_ID_PLACEHOLDER";

	private void OnEnable()
	{
		KoiKoiController.OnEndRound += OnEndRound;
		KoiKoiChallengeManager.OnEndChallenge += UpdateLeaderboards;
	}

	private void OnDisable()
	{
		KoiKoiController.OnEndRound -= OnEndRound;
		KoiKoiChallengeManager.OnEndChallenge -= UpdateLeaderboards;
	}

	private void OnEndRound(int round, int playerCoins, int opponentCoins){
		UpdateLeaderboards(round, playerCoins);
	}

	/// <summary>
	/// Achievements unlock at 20 and 50 coins and at 10 rounds; for example, 55 coins after round 7
	/// unlocks only the two coin achievements. Both scores are reported on every call, and the
	/// success result is ignored.
	/// </summary>
	private void UpdateLeaderboards(int round, int playerCoins){
		if(playerCoins >= 20)
			AchievementsHelper.UnlockChallengeAccepted ();
		if(playerCoins >= 50)
			AchievementsHelper.UnlockSuperChallenge ();
		if(round >= 10)
			AchievementsHelper.UnlockABigChallenge ();
		Social.ReportScore (playerCoins, COINS_LEADERBOARD_ID, success => {});
		Social.ReportScore (round, GAMES_LEADERBOARD_ID, success => {});
	}

}
