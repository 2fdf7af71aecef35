namespace GooglePlayGames.BasicApi.Quests {
	
	/// <summary>
	/// Defines the completion states for a quest.
	/// </summary>
	public enum QuestState {
		/// <summary>
		/// Represents the completion state quest has not started rotation.
		/// </summary>
		Upcoming    = 1,

		/// <summary>
		/// Represents the completion state quest has started rotation.
		/// </summary>
		Open        = 2,

		/// <summary>
		/// Represents the completion state quest has been accepted.
		/// </summary>
		Accepted    = 3,

		/// <summary>
		/// Represents the completion state quest has been completed.
		/// </summary>
		Completed   = 4,

		/// <summary>
		/// Represents the completion state quest has not been
		/// accepted before the end time.
		/// </summary>
		Expired     = 5,

		/// <summary>
		/// Represents the completion state quest has been accepted
		/// but not completed before the end time.
		/// </summary>
		Failed      = 6
	}

}
