using System;

namespace Dalrovik.Guts.Beast
{
    /// <summary>
    /// A request that was still waiting when its worker was killed, or that was asked of a worker
    /// already done.
    /// </summary>
    public class CancelledException : Exception
    {
        public CancelledException() : base("request cancelled")
        {
        }
    }
}
