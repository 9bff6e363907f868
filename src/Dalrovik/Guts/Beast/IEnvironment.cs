/*
 * Supplies the client and core versions, a logger, a float CurrentDt value and the server endpoint
 * Uri.
 */
using Dalrovik.Guts.Logging;
using Dalrovik.Guts.Beast.Core;
using System;

namespace Dalrovik.Guts.Beast
{
    public interface IEnvironment
    {
        ClientVersion CurrentClientVersion { get; }

        Guts.Beast.Core.Version CurrentCoreClientVersion { get; }

        ILogger Logger { get; }

        float CurrentDt{ get; }

        Uri Endpoint{ get; }

     }
}
