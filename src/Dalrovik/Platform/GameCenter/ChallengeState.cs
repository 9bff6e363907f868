/*
 * Challenge states; Invalid is -1, leaving Pending as the zero default.
 */
namespace Dalrovik.Platform.GameCenter
{
    public enum ChallengeState
    {
        Invalid = -1,
        Pending = 0,
        Completed = 1,
        Declined = 2
    }
}
