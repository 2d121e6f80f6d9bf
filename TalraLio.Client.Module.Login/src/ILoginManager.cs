/*
 * Resolves the identity provider for sign-in and applies it to the client settings. Initialise
 * asks the authority manager first; if that throws, it rebuilds a provider from the user config
 * settings and rethrows only when none is stored there. A provider fetched live is written back to
 * those settings, so a later failed lookup can fall back to it. Authority stays null until
 * Initialise has run.
 */
using System;
using TalraLio.Services.Factory.Interfaces;
using TalraLio.Core.IdentityProviders;
using TalraLio.Client.Module.Login.Providers;
using TalraLio.Client.API;
using TalraLio.Client.Common.Infrastructure.Events;

using Microsoft.Practices.Prism.PubSubEvents;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.API.Model;
using Newtonsoft.Json;
using TalraLio.Core.Credentials;
using System.Security.Principal;
using TalraLio.Client.Oidc;

namespace TalraLio.Client.Module.Login
{
    public partial interface ILoginManager
    {
    }

    /// <summary>
    /// A Result that carries the token credentials of a sign-in.
    /// </summary>
    public class LogonResult : Result
    {
        public ITokenCredentials Credentials { get; }

        public LogonResult(ITokenCredentials credentials)
        {
            Credentials = credentials;
        }
    }

    internal class LoginManager : ILoginManager
    {
        private readonly ISettingsProvider _settingsProvider;
        private readonly IAuthorityManager _authorityManager;
        private readonly ISession _session;
        private readonly IUserService _userService;


        public IdentityProvider Authority { get; private set; }

        public LoginManager(ISettingsProvider settingsProvider,
                            IAuthorityManager authorityManager,
                            IEventAggregator eventAggregator,
                            ISession session)
        {
            _settingsProvider = settingsProvider;
            _authorityManager = authorityManager;
            _session = session;

            eventAggregator.GetEvent<LogoutEvent>()
                           .Subscribe(OnLogout);

            // Fetched once from the session here; both the cache read and the cache write go
            // through it.
            _userService = session.GetService<IUserService>();

        }

        public IdentityProvider Initialise()
        {
            // Set only when the live lookup succeeds, so a provider rebuilt from the cache is
            // never written back.
            bool cacheExists = false;

            try
            {
                Authority = _authorityManager.GetIdentityProvider();
                cacheExists = true;
            }
            catch
            {
                // With no cached provider, the bare throw rethrows the authority manager's
                // exception with its stack.
                Authority = GetAuthorityFromCache();

                if (Authority is null)
                {
                    throw;
                }
            }


            // If the live lookup returns null, the settings are left unchanged and null is
            // returned.
            if (Authority != null)
            {

                if (String.IsNullOrEmpty(Authority.Url))
                {
                    throw new NotSupportedException("The identity provider url could not be retrieved");
                }

                // Throws UriFormatException if the stored or fetched URL is not absolute.
                _settingsProvider.StsAddress = new Uri(Authority.Url, UriKind.Absolute);
                _settingsProvider.UseBearerTokens = Authority.UseOpenIdConnect;

                if(cacheExists)
                {
                    SaveAuthorityToCache();
                }
            }

            return Authority;
        }

        public bool SignOut()
        {
            return true;
        }

        #region OnLogout

        private void OnLogout(LogoutEventArgs args)
        {
            // A LogoutEvent published anywhere ends the session here.
            _session.LogOut();
        }

        #endregion

        private void SaveAuthorityToCache()

        {
            UserConfigSettings UserConfigSettings = _userService.GetUserConfigSettings();

            if (UserConfigSettings != null)
            {
                UserConfigSettings.StsAddress = Authority.Url;
                UserConfigSettings.UseOpenIdConnect = Authority.UseOpenIdConnect;
                // True only for an OIDC provider that allows the embedded browser; a WS-Trust
                // provider stores false.
                UserConfigSettings.UseEmbeddedBrowser = Authority is OidcIdentityProvider oidcAuthority && oidcAuthority.AllowEmbeddedBrowser;
                _userService.SetUserConfigSettings(UserConfigSettings);
            }


        }

        private IdentityProvider GetAuthorityFromCache()
        {
            IdentityProvider identityProvider = null;

            UserConfigSettings UserConfigSettings = _userService.GetUserConfigSettings();

            if (UserConfigSettings != null)
            {
                var userConfigUrl = UserConfigSettings.StsAddress;
                // An empty stored address yields null, which makes Initialise rethrow.
                if (!String.IsNullOrEmpty(userConfigUrl))
                {
                    // The stored flag picks the type: with StsAddress set and UseOpenIdConnect
                    // false, the result is a WSTrustIdentityProvider holding just that URL.
                    if (UserConfigSettings.UseOpenIdConnect)
                    {
                        identityProvider = new OidcIdentityProvider
                        {
                            Url = userConfigUrl,
                            AllowEmbeddedBrowser = UserConfigSettings?.UseEmbeddedBrowser ?? false,
                        };
                    }
                    else
                    {
                        identityProvider = new WSTrustIdentityProvider
                        {
                            Url = userConfigUrl
                        };

                    }
                }
            }

            return identityProvider;
        }
    }
}
