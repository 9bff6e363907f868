namespace Dalrovik.Platform.Social
{
	using System.Collections.Generic;
	using Dalrovik.Platform.Core;

	/// <summary>
	/// This interface describes cacheing operations available through the Score Cache service
	/// </summary>
	public interface IScoreCacheService {

		/// <summary>
		/// Refreshes the cached scores of the specified leaderboard for the specified social provider.
		/// 
		/// Features Used:
		///  - Social
		/// </summary>
		/// <param name="providerId">A string reperesenting the ID of a social provider</param>
		/// <param name="leaderboardId">A string representing the ID of a leaderboard</param>
		/// <returns>A ServiceResponse containing a ScoreCacheResponseCode with the status of the request.</returns>
		ServiceResponse<ScoreCacheResponseCode> RefreshScoresForProvider( string providerId, string leaderboardId );

		/// <summary>
		/// Fetches the cached scores for the specified social provider.
		/// </summary>
		/// <param name="providerId">A string corresponding to the provider.</param>
		/// <param name="leaderboardId">A string corresponding to the leaderboard.</param>
		/// <returns>A List of cached FriendScores.</returns>
		List<FriendScore> GetScores( string providerId, string leaderboardId );

	}

}
