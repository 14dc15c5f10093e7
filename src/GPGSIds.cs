	/// <summary>
	/// Holds the constant identifier string of the high-score leaderboard.
	/// </summary>
	public static class GPGSIds
	{
		public	const string leaderboard_hight_score = "YOUR_LEADERBOARD_ID";
	}
