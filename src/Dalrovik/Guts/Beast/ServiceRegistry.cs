/*
 * Maps service ids to factory delegates. Each id can be installed once, and CreateService runs its
 * factory anew on every call, so any caching is up to the caller.
 */
using System;
using System.Collections.Generic;

namespace Dalrovik.Guts.Beast
{
    public sealed class ServiceRegistry
    {
        public delegate Service ServiceFactory(IRequestWorker worker, IEnvironment environ, IList<IAccountProvider> accountProviders);

        private Dictionary<String, ServiceFactory> services = new Dictionary<String, ServiceFactory>();

        public ServiceRegistry()
        {
        }

        public Service CreateService(String id, IRequestWorker worker, IEnvironment environ, IList<IAccountProvider> accountProviders)
        {
            if (!services.ContainsKey(id))
            {
                throw new ServiceRegistryException(String.Format("no service installed for {0}", id));
            }

            // Builds a fresh service from the installed factory with the given worker, environment
            // and providers.
            return services[id](worker, environ, accountProviders);
        }

        public void InstallService(String id, ServiceFactory factory)
        {
            if (services.ContainsKey(id))
            {
                throw new ServiceRegistryException(String.Format("service already installed for {0}", id));
            }
            // Reached only for a new id, so an existing factory is never replaced.
            services[id] = factory;
        }

    }
}
