/*
 * Exposes a single constant leaderboard identifier string.
 */
using Com.Google.Android.Gms.Common.Api;
using Com.Google.Android.Gms.Games.Stats;

public static class Score
{
	public const string leaderboard_score = "LEADERBOARD_ID_PLACEHOLDER";
}
