/*
 * Who issued a challenge: Me at 0, Them at 1.
 */
namespace Dalrovik.Platform.GameCenter
{
    public enum ChallengeIssuer
    {
        Me = 0,
        Them = 1,
    }
}
