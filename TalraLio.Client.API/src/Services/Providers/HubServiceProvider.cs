/*
 * Creates one hub service through the factory on first request, passing the security token
 * provider with fixed arguments, and reuses it on later calls. A single lock guards creation,
 * Reset and Close so that concurrent first calls cannot both build a service. Reset only drops the
 * cached instance, while Close also disposes it when it implements IDisposable; after either, the
 * next GetInstance builds a new one.
 */
using TalraLio.Core;
using TalraLio.Services.Common.Interfaces;
using TalraLio.Services.Factory.Helpers;
using TalraLio.Services.Factory.Interfaces;

using System;
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Client.API.Services.Providers
{
    internal class HubServiceProvider : IHubServiceProvider
    {
        private readonly IServiceFactory<IHubService> _hubServiceFactory;
        private readonly ISecurityTokenProvider _securityTokenProvider;
        private IHubService? _hubService;
        private readonly object _lockObject = new object();

        public HubServiceProvider(IServiceFactory<IHubService> hubServiceFactory, ISecurityTokenProvider securityTokenProvider)
        {
            _hubServiceFactory = hubServiceFactory;
            _securityTokenProvider = securityTokenProvider;
        }

        public IHubService GetInstance()
        {
            lock (_lockObject)
            {
                // The ??= assignment runs the factory only while the field is null, so creation
                // happens once per Reset or Close cycle.
                _hubService ??= _hubServiceFactory.Create(_securityTokenProvider, true, TokenAction.None, true);
            }
            return _hubService;
        }

        public void Reset()
        {
            lock (_lockObject)
            {
                _hubService = null;
            }
        }

        public void Close()
        {
            lock (_lockObject)
            {
                if (_hubService is IDisposable disposable)
                {
                    disposable.Dispose();
                }

                _hubService = null;
            }
        }
    }
}
