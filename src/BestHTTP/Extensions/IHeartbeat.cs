/*
 * Callback contract for objects that take periodic updates, each update passing a TimeSpan
 * difference.
 */
namespace BestHTTP.Extensions
{
    using System;

    public interface IHeartbeat
    {
        void OnHeartbeatUpdate(TimeSpan dif);
    }
}
