/// <summary>
/// Defines the relative age and type of Leaderboard being requested by a Get method.
///
/// <p>When querying the leaderboards, the scope determines the "context" to which the
/// data will be relevant. For example, when querying the current leaderboard, the scope determines
/// whether the response data is representative of all-time scores, weekly or daily.</p>
/// </summary>
public enum LeaderboardScope
{
	/// <summary>
	/// Leaderboard with respect to all-time. Global/All (user pool global, time pool alltime).
	/// </summary>
	GlobalAllTime = 0,

	/// <summary>
	/// Leaderboard with respect to the last week. Global/Week (user pool global, time pool week).
	/// </summary>
	GlobalWeek = 1,

	/// <summary>
	/// Leaderboard with respect to the last day. Global/Day (user pool global, time pool day).
	/// </summary>
	GlobalDay = 2,

	/// <summary>
	/// Leaderboard with respect to all-time, but with user pool set to Friends
	/// (friends collective only). Friends/All (user pool friends, time pool alltime).
	/// </summary>
	FriendsAllTime = 3
}
