/*
 * Holds the client version, server endpoint and logger that the Beast client code reads, and
 * measures elapsed real time between calls.
 */
using System;

using Dalrovik.Guts.Logging;


namespace Dalrovik.Guts.Beast
{
    public sealed class DefaultEnvironment : IEnvironment
    {
        private ClientVersion currentClientVersion;
        private Uri endpointUri;
        private ILogger logger;

        private float lastTime;

        public DefaultEnvironment(ClientVersion currentClientVersion, Uri endpointUri, ILogger logger)
        {
            this.currentClientVersion = currentClientVersion;
            this.endpointUri = endpointUri;
            this.logger = logger;
            this.lastTime = UnityEngine.Time.realtimeSinceStartup;
        }

        public ClientVersion CurrentClientVersion
        {
            get
            {
                return this.currentClientVersion;
            }
        }

        public Dalrovik.Guts.Beast.Core.Version CurrentCoreClientVersion
        {
            get
            {
                // Copies only Major, Minor and Build into the core Version type.
                return new Dalrovik.Guts.Beast.Core.Version(this.currentClientVersion.Version.Major,
                                                            this.currentClientVersion.Version.Minor,
                                                            this.currentClientVersion.Version.Build);
            }
        }

        public ILogger Logger
        {
            get
            {
                return this.logger;
            }
        }

        /// <summary>
        /// Reading this property has a side effect: it returns the seconds since the previous read
        /// (or since construction) and resets the mark. For example, built at 10.0 and read at 10.5
        /// it gives 0.5, and a second read at 12.0 gives 1.5. Two readers in the same moment will
        /// see the second get nearly zero.
        /// </summary>
        public float CurrentDt
        {
            get
            {
                float now = UnityEngine.Time.realtimeSinceStartup;
                float result = now - this.lastTime;
                this.lastTime = now;
                return result;
            }
        }

        public Uri Endpoint
        {
            get
            {
                return this.endpointUri;
            }
        }
    }
}
