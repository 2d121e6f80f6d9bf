/*
 * Builds sessions from the shared Unity container, first registering the supplied application and,
 * optionally, a settings provider as instances so the resolved session and its dependencies can
 * receive them.
 */
using TalraLio.Services.Factory.Interfaces;
using TalraLio.Client.API.Configuration;
using Unity;
using System;

namespace TalraLio.Client.API
{
    public class SessionProvider : ISessionProvider
    {
        protected readonly IUnityContainer _container;

        public SessionProvider()
        {
            // Every SessionProvider uses the same static container, so registrations made through
            // one are visible to all others.
            _container = UnityConfiguration.Container;
        }

        public ISession CreateSession(IClientApplication application)
        {
            if (application == null)
            {
                throw new ArgumentNullException(nameof(application));
            }

            _container.RegisterInstance(application);

            return _container.Resolve<ISession>();
        }

        public ISession CreateSession(IClientApplication application, ISettingsProvider settingsProvider)
        {
            if (application == null) throw new ArgumentNullException(nameof(application));
            if (settingsProvider == null) throw new ArgumentNullException(nameof(settingsProvider));

            _container.RegisterInstance(application);
            _container.RegisterInstance(settingsProvider);

            return _container.Resolve<ISession>();
        }
    }
}
