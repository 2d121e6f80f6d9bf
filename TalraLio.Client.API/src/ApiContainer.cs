/*
 * Resolves types from the container supplied by UnityConfiguration, registering the client
 * application instance into it on the first Resolve call so resolved types can receive that
 * application.
 */
using TalraLio.Client.API.Configuration;
using Unity;
using System;

namespace TalraLio.Client.API
{
    public class ApiContainer : IApiContainer
    {
        private IUnityContainer _container;
        private readonly IClientApplication _application;

        public ApiContainer(IClientApplication application)
        {
            _application = application ?? throw new ArgumentNullException(nameof(application));
        }

        public T Resolve<T>()
        {
            // The container is fetched and the application registered only once per ApiContainer;
            // later calls reuse the same container.
            if (_container == null)
            {
                _container = UnityConfiguration.Container;
                _container.RegisterInstance(_application);
            }

            return _container.Resolve<T>();
        }
    }
}
