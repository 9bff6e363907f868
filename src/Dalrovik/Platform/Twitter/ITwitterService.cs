namespace Dalrovik.Platform.Twitter
{
	using Dalrovik.Platform.Core;

	/// <summary>
	/// This interface describes all Twitter operations available through this platform plugin
	/// </summary>
	public interface ITwitterService {

		/// <summary>
		/// Checks for twitter account existence
		///
		/// Features Used:
		/// - Twitter
		/// </summary>
		/// <returns>True if there is a twitter account on the device, false otherwise</returns>
		bool CanTweet();

		/// <summary>
		/// This method will display a tweet sheet to the user with the given tweet parameters. If possible, the image
		/// will be attached to the tweet.
		///
		/// Because the platform is not guaranteed to have a default twitter account configured, it is strongly encouraged
		/// that the client test the device for a configured twiter account.
		///
		///
		/// Features Used:
		/// - Twitter
		/// </summary>
		/// <param name="tweetParams">The sharing params.</param>
		/// <returns>Returns a ServiceResponse containing a TwitterResponseCode with the status of the request.</returns>
		ServiceResponse<TwitterResponseCode> Tweet( TweetParams tweetParams );
	}
}
