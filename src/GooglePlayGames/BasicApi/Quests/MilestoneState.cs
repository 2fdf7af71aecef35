namespace GooglePlayGames.BasicApi.Quests {
	/// <summary>
	/// Defines the completion states for a milestone.
	/// </summary>

	public enum MilestoneState {
		/// <summary>
		/// Represents the completion state == 0
		/// </summary>
		NotStarted = 1,

		/// <summary>
		/// Represents the completion state [0, TargetSteps)
		/// </summary>
		NotCompleted = 2,

		/// <summary>
		/// Represents the completion state >= TargetSteps and reward data hasn't been claimed
		/// </summary>
		/// <seealso cref="QuestMilestone.TargetSteps"><c> TargetSteps </c></seealso>
		CompletedNotClaimed = 3,

		/// <summary>
		/// Represents the completion state >= TargetSteps and reward data has been claimed
		/// </summary>
		/// <seealso cref="QuestMilestone.RewardData"><c> RewardData </c></seealso>
		Claimed = 4
	}

}
