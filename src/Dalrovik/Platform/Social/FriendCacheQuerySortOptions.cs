/*
 * Sort order for friend queries; None is zero and is the default argument in friend cache queries.
 */
namespace Dalrovik.Platform.Social
{
    public enum FriendCacheQuerySortOptions
    {
        None = 0,
        Ascending = 1,
        Descending = 2
    }
}
