/*
 * Caches friends as Person lists per provider id. Callers refresh from all providers or from one,
 * clear all or one, query by friend id, provider id or both, and turn providers on or off.
 */
using System.Collections.Generic;
using Dalrovik.Platform.Core;

namespace Dalrovik.Platform.Social
{
    /// <summary>
    /// Response codes of the friend cache.
    /// </summary>
    public enum FriendCacheResponseCode
    {
        /// <summary>
        /// Invalid is -1, so Success is the zero default.
        /// </summary>
        Invalid = -1,
        Success = 0,
        ServiceNotIntialized = 1,
        Failed = 2,
        AuthenticationError = 3,
        PermissionError = 4,
        InternalError = 5,
        Cancelled = 6,
    }
}
namespace Dalrovik.Platform.Social
{
    public interface IFriendCacheService
    {
        ServiceResponse<FriendCacheResponseCode, List<Person>> RefreshFriends();

        ServiceResponse<FriendCacheResponseCode, List<Person>> RefreshFriends(string providerId);

        void Clear();

        void Clear(string providerId);

        /// <summary>
        /// Every query's sort option defaults to None, so callers may omit it.
        /// </summary>
        List<Person> QueryAllFriends(FriendCacheQuerySortOptions sortOptions = FriendCacheQuerySortOptions.None);

        List<Person> QueryFriendsByFriendId(string friendId, 
            FriendCacheQuerySortOptions sortOptions = FriendCacheQuerySortOptions.None);

        List<Person> QueryFriendsByFriendIdAndProviderId(string friendId, 
            string providerId,
            FriendCacheQuerySortOptions sortOptions = FriendCacheQuerySortOptions.None);

        List<Person> QueryFriendsByProviderId(string providerId, 
            FriendCacheQuerySortOptions sortOptions = FriendCacheQuerySortOptions.None);

        void ActivateProvider(string providerId);

        void DeactivateProvider(string providerId);

        /// <summary>
        /// Returns the active provider ids as strings.
        /// </summary>
        List<string> GetActiveProviders();
    }
}
