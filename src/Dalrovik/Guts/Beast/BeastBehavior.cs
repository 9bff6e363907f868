/*
 * Builds, drives and tears down one Beast client inside Unity. Start calls ResetBeast and then
 * AfterBeastInit. ResetBeast creates the client version, logger, environment, device info, account
 * providers and server connection through virtual factory methods, in that order, because each
 * later step takes earlier results as input. Update forwards each frame to beast.Update while an
 * instance exists, and OnDestroy shuts that instance down. Subclasses change behavior by
 * overriding the factory methods.
 */
namespace Dalrovik.Guts.Beast
{
    using Dalrovik.Guts.Beast.Accounts;
    using Dalrovik.Guts.Beast.Games;
    using Dalrovik.Guts.Logging;
    using System;
    using System.Collections.Generic;
    using System.Net;
    using UnityEngine;
    using ILogger = Dalrovik.Guts.Logging.ILogger;

    public class BeastBehavior : MonoBehaviour
    {
        private Beast beast;
        private IEnvironment environ;

        [Tooltip("Server environment to use for device builds. In the editor, 'Editor Server' takes priority.")]
        public ServerEnvironment DeviceServerEnvironment = ServerEnvironment.Dev;
        public string DevServerURL = "localhost:8080";
        public int LocalhostServerPort = 0x1f90;
        public string ProductionServerURL = "localhost:8080";
        public string StagingServerURL = "localhost:8080";

        public virtual IList<IAccountProvider> GetAccountProviders(IEnvironment environ, IDeviceInfoProvider deviceInfo)
        {
            return new List<IAccountProvider> { new DeviceAccountProvider(deviceInfo) };
        }

        public virtual void AfterBeastInit()
        {
        }

        /// <summary>
        /// The key string must encode to exactly 8 UTF-8 bytes and the version must parse as a
        /// System.Version, or the ClientVersion constructor throws ArgumentException.
        /// </summary>
        public virtual ClientVersion GetClientVersion()
        {
            string cryptoKey = "CHANGEME";
            return new ClientVersion("0.1.0", cryptoKey);
        }

        public virtual IDeviceInfoProvider GetDeviceInfoProvider(IEnvironment environ)
        {
            return new SystemInfoDeviceInfoProvider();
        }

        public virtual IEnvironment GetEnvironment(ClientVersion clientVersion, ILogger logger)
        {
            ServerEnvironment serverEnvironment = this.GetServerEnvironment();
            string uri = string.Empty;
            // Localhost builds the URL from this machine's DNS host name and LocalhostServerPort;
            // the other cases use the matching URL field. An environment value not listed here
            // leaves uri empty, and new Uri then throws UriFormatException.
            switch (serverEnvironment)
            {
                case ServerEnvironment.Localhost:
                    string hostName = Dns.GetHostName();
                    uri = string.Format("http://{0}:{1}/beast", hostName, this.LocalhostServerPort);
                    break;

                case ServerEnvironment.Dev:
                    uri = string.Format("http://{0}/beast", this.DevServerURL);
                    break;

                case ServerEnvironment.Staging:
                    uri = string.Format("http://{0}/beast", this.StagingServerURL);
                    break;

                case ServerEnvironment.Production:
                    uri = string.Format("http://{0}/beast", this.ProductionServerURL);
                    break;
            }
            return new DefaultEnvironment(clientVersion, new Uri(uri), logger);
        }

        public virtual ILogger GetLogger()
        {
            return new UnityConsoleLogger();
        }

        public virtual IServerConnection GetServerConnection(IEnvironment environ, IDeviceInfoProvider deviceInfo)
        {
            return new BestHttpServerConnection(environ);
        }

        /// <summary>
        /// AccountsService.Install registers its factory under "accounts"; the profile and game
        /// services are installed on the same registry.
        /// </summary>
        public virtual ServiceRegistry GetInstalledServices()
        {
            ServiceRegistry registry = new ServiceRegistry();
            AccountsService.Install(registry);
            ProfilesService.Install(registry);
            GamesService.Install(registry);
            return registry;
        }

        public virtual ServerEnvironment GetServerEnvironment()
        {
            return this.DeviceServerEnvironment;
        }

        public virtual void OnDestroy()
        {
            if (this.beast != null)
            {
                this.beast.Shutdown();
                this.beast = null;
            }
        }

        /// <summary>
        /// Shuts down any existing Beast first, so at most one instance runs. Calling this again
        /// rebuilds everything, environ included, from the current overrides.
        /// </summary>
        public void ResetBeast()
        {
            if (this.beast != null)
            {
                this.beast.Shutdown();
                this.beast = null;
            }
            ClientVersion clientVersion = this.GetClientVersion();
            ILogger logger = this.GetLogger();
            this.environ = this.GetEnvironment(clientVersion, logger);
            IDeviceInfoProvider deviceInfo = this.GetDeviceInfoProvider(this.environ);
            IList<IAccountProvider> accountProviders = this.GetAccountProviders(this.environ, deviceInfo);
            IServerConnection connection = this.GetServerConnection(this.environ, deviceInfo);
            // Beast stays null until this point, which is why Update and OnDestroy check for null.
            this.beast = new Beast();
            this.beast.Init(this.GetInstalledServices(), this.environ, connection, accountProviders);
        }

        public virtual void Start()
        {
            this.ResetBeast();
            this.AfterBeastInit();
        }

        public virtual void Update()
        {
            if (this.beast != null)
            {
                this.beast.Update();
            }
        }

        public Beast Beast
        {
            get
            {
                return this.beast;
            }
        }

        public IEnvironment Environ
        {
            get
            {
                return this.environ;
            }
        }
    }
}
