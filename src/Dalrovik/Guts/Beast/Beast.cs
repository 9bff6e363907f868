/*
 * Holds the request worker, a per-id cache of services and the routines that get ticked each
 * frame. Init must run first: it sets the environment, connection, account providers and registry,
 * and starts the worker as a routine. GetService hands out one cached instance per service id and
 * builds it on first use through the registry. Shutdown kills all routines and nulls the list,
 * which is what IsShutdown checks; after that GetService and Flush throw and Update does nothing.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Dalrovik.Guts.Beast.Internal;
using Dalrovik.Platform.Coroutines;

namespace Dalrovik.Guts.Beast
{
    public class Beast
    {

        public IEnvironment Environment { get; private set; }
        private IEnvironment environment;
        private IDeviceInfoProvider deviceInfoProvider;
        private IServerConnection serverConnection;
        private List<IAccountProvider> accountProviders;

        /// <summary>
        /// Cache keyed by service id; GetService fills it lazily and nothing here ever clears it.
        /// </summary>
        private Dictionary<String, Service> services = new Dictionary<String, Service>();

        private ServiceRegistry serviceRegistry;

        private IRequestWorker worker;
        internal IRequestWorker Worker { get { return this.worker; } }

        // our actual primary active job
        private Routines routines = new Routines();
        internal Routines Routines { get { return routines; } }

        private bool started = false;

        public Beast() { }

        public void Init(ServiceRegistry serviceRegistry, IEnvironment environment, IServerConnection serverConnection, IList<IAccountProvider> accountProviders)
        {
            Environment = environment;
            this.serverConnection = serverConnection;
            // Copies the list, so later changes to the caller's list are not seen.
            this.accountProviders = new List<IAccountProvider>(accountProviders);
            this.serviceRegistry = serviceRegistry;

            this.worker = new RequestWorker(Environment, this.serverConnection);
            // add the worker to the list of running daemons
            routines.Add(worker);
        }

        /// <summary>
        /// Returns the service instance if installed, null otherwise.
        /// </summary>
        /// <typeparam name="T">Must be a service type</typeparam>
        public T GetService<T>() where T : Service
        {
            ThrowIfShutdown();

            // T must declare a public static parameterless Id method returning a string; that
            // value is the key for both the cache and the registry.
            string id = typeof(T).GetMethod("Id", BindingFlags.Static | BindingFlags.Public).Invoke(null, null) as String; // returns the hardcoded String for the corresponding service 

            if (services.ContainsKey(id))
            {
                return (T)services[id];
            }
            else
            {
                // An id with no installed factory makes the registry throw
                // ServiceRegistryException, and nothing is cached.
                Service createdService = serviceRegistry.CreateService(id, worker, Environment, accountProviders);
                services[id] = createdService;
                return (T)createdService;
            }
        }

        public IRoutine Flush()
        {
            ThrowIfShutdown();
            return worker.Flush();
        }

        public Boolean IsShutdown { get { return (routines == null); } }
        public void Shutdown()
        {
            if (IsShutdown) return;

            routines.KillAll();
            routines = null;
        }

        // Call this only once each frame
        public void Update()
        {
            if (routines != null) routines.Update();
        }

        private void ThrowIfShutdown()
        {
            if (IsShutdown) throw new InvalidOperationException("cannot access a beast instance if it is shutdown");
        }
    }
}
