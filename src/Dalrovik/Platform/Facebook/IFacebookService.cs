/*
 * Declares the Facebook operations the game uses: login state, the current person, feed posts, app
 * requests, Open Graph actions, scores, friends, a friend picker and link sharing. Most calls
 * return a ServiceResponse keyed by FacebookResponseCode, and the two-argument form also carries a
 * result value, such as a long score or a list of Person.
 */
using System.Collections.Generic;
using Dalrovik.Platform.Core;

namespace Dalrovik.Platform.Facebook
{
    public enum FacebookResponseCode
    {
        /// <summary>
        /// Invalid is -1, so the enum's zero default is Success.
        /// </summary>
        Invalid = -1,
        Success = 0,
        ServiceNotInitialized = 1,
        InternalError = 2,
        Failed = 3,
        AuthenticationError = 4,
        PermissionError = 5,
        Cancelled = 6,
    }

    public interface IFacebookService
    {
        bool IsLoggedIn();

        ServiceResponse<FacebookResponseCode> Login(bool allowUI);

        void Logout();

        Person GetMe();

        /// <summary>
        /// Returns a bool and writes the token to an out parameter, not a ServiceResponse.
        /// </summary>
        bool GetAccessToken(out string accessToken);

        ServiceResponse<FacebookResponseCode> PublishToFeed(string facebookId, StoryParameters storyParameters);

        /// <summary>
        /// This overload takes no recipient id; the two flags control UI display and permission
        /// requests.
        /// </summary>
        ServiceResponse<FacebookResponseCode> PublishToFeed(StoryParameters storyParameters, 
            bool allowUI, 
            bool allowPermissionRequest);

        /// <summary>
        /// Three overloads choose recipients by AppRequestFilter, by one id or by an id array, and
        /// each takes message and data strings.
        /// </summary>
        ServiceResponse<FacebookResponseCode> SendAppRequest(AppRequestFilter filter,
                                                              string message,
                                                              string data);

        ServiceResponse<FacebookResponseCode> SendAppRequest(string facebookId, 
                                                              string message, 
                                                              string data);

        ServiceResponse<FacebookResponseCode> SendAppRequest(string[] facebookIds,
                                                              string message,
                                                              string data);

        /// <summary>
        /// Takes a graph path, string parameters, a method string and a permission string.
        /// </summary>
        ServiceResponse<FacebookResponseCode> ExecuteOpenGraphAction(string path,
                                                                              Dictionary<string, string> parameters,
                                                                              string method,
                                                                              string permission);

        ServiceResponse<FacebookResponseCode> PostScore(long score);

        ServiceResponse<FacebookResponseCode, long> GetScore();

        ServiceResponse<FacebookResponseCode> DeleteScore();

        ServiceResponse<FacebookResponseCode, List<Person>> GetFriends();

        /// <summary>
        /// Returns the chosen people as a list; allowMultipleSelection controls whether more than
        /// one can be picked.
        /// </summary>
        ServiceResponse<FacebookResponseCode, List<Person>> ShowFriendPicker(string title, bool allowMultipleSelection);

        ServiceResponse<FacebookResponseCode> Share(string linkURL);
    }
}
