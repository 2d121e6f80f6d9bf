/*
 * Resolves the login identity provider from the environment service and turns it into an OIDC
 * provider description. Both services are fetched from the session once, at construction.
 * GetIdentityProvider blocks on the asynchronous endpoint lookup, checks the result, and reads an
 * optional boolean setting for the embedded browser. Any failure is logged and then rethrown to
 * the caller.
 */
using System;
using System.Collections.Generic;

using TalraLio.Client.API;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Core;
using TalraLio.Core.IdentityProviders;

namespace TalraLio.Client.Module.Login.Providers
{
    public class AuthorityManager : IAuthorityManager
    {
        #region Member Variables

        private readonly ILoggerService _logger;
        private readonly IEnvironmentService _environmentService;

        #endregion        

        public AuthorityManager(ISession session)
        {
            _environmentService = session.GetService<IEnvironmentService>();
            _logger = session.GetService<ILoggerService>();
        }

        public IdentityProvider GetIdentityProvider()
        {
            try
            {
                // The asynchronous lookup is waited on synchronously; ConfigureAwait(false) keeps
                // its continuation from needing the caller's synchronization context.
                var serviceEndpoint = _environmentService.GetIdentityProviderAsync().ConfigureAwait(false).GetAwaiter().GetResult();
                // A missing endpoint or an empty URL counts as a failure, so a provider is never
                // returned without an address.
                if (serviceEndpoint == null || String.IsNullOrEmpty(serviceEndpoint.Url))
                {
                    throw new InvalidOperationException("Identity provider configuration is not available.");
                }

                return new OidcIdentityProvider()
                {
                    Url = serviceEndpoint?.Url,
                    AllowEmbeddedBrowser = GetBoolSetting(serviceEndpoint?.Settings, "AllowEmbeddedBrowser"),
                    Protocol = IdentityProtocol.IdentityServer
                };
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Failed to retrieve identity provider from environment service");
                // A bare throw rethrows the original exception with its stack trace, including the
                // InvalidOperationException raised above.
                throw;
            }
        }

        /// <summary>
        /// Returns the default when settings are null, the key is missing or bool.TryParse rejects
        /// the value. For example, "True" gives true, while "yes" gives the default, false.
        /// </summary>
        private static bool GetBoolSetting(IDictionary<string, string> settings, string key, bool defaultValue = false)
        {
            if (settings == null)
            {
                return defaultValue;
            }

            if (!settings.TryGetValue(key, out var value))
            {
                return defaultValue;
            }

            return bool.TryParse(value, out bool boolValue) ? boolValue : defaultValue;
        }
    }
}
