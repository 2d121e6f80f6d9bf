/*
 * Drives the OpenID Connect sign-in through an OIDC client wrapper. It sets up the wrapper once
 * with authority, client ID and scopes, and sets the redirect URI on every Initialise call. It
 * builds login and logout request URLs and turns the browser's redirect response into token
 * credentials that it announces through LoginEvent. Initialise has to run before PrepareLoginAsync
 * or ProcessResponse, because the wrapper learns its authority and redirect URI only there. Stored
 * credentials are read through the credentials manager, which also builds new credentials from a
 * token result.
 */
using TalraLio.Client.API;
using TalraLio.Client.API.Common.Constants;
using TalraLio.Client.Oidc;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Web;
using TalraLio.Client.Module.Login.Credentials;
using TalraLio.Core;
using TalraLio.Core.Credentials;
using TalraLio.Core.IdentityProviders;
using TalraLio.Client.Common.Configuration;

namespace TalraLio.Client.Module.Login.Worker
{
    internal class LoginWorker : ILoginWorker, Credentials.ICredentialsProvider, IResponseProcessor
    {
        /// <summary>
        /// Requested along with the OpenID standard scopes; the wf.* constants that follow are the
        /// API scopes added separately in AddApiScopes.
        /// </summary>
        public const string ServiceRegistryValidate = "wf.serviceregistry.validate";

        public const string FileAllScope = "wf.file.all";
        public const string TaskEditScope = "wf.task.edit";
        public const string OwnerEditScope = "wf.owner.edit";
        public const string TaskNewScope = "wf.task.new";
        public const string TasksAllScope = "wf.tasks.all";
        public const string OrgUsersAllScope = "wf.org.users.all";
        public const string OrgEnvReadScope = "wf.org.env.read";
        public const string OrgCompaniesReadScope = "wf.org.companies.read";
        public const string SyncScope = "wf.sync.all";

        private readonly IClientApplication _application;
        private readonly IOidcClientWrapper _clientWrapper;
        private readonly ICredentialsManager _credentialsManager;
        private readonly IConfigEditor _configEditor;

        public string RedirectUri { get; private set; }

        /// <summary>
        /// Starts with an empty delegate, so ProcessResponse can raise it without a null check when
        /// nobody has subscribed.
        /// </summary>
        public event EventHandler<LogonResult> LoginEvent = delegate { };
        public string SuccessfulLoginUri { get; set; }

        public LoginWorker(IClientApplication application, IOidcClientWrapper clientWrapper, IConfigEditor configEditor, ICredentialsManager credentialsManager)
        {
            _clientWrapper = clientWrapper;
            _application = application;
            _configEditor = configEditor;
            _credentialsManager = credentialsManager;
        }

        public void Initialise(OidcIdentityProvider authority)
        {
            // Authority, client ID and scopes go onto the wrapper only the first time; later calls
            // skip this, so scopes are not added twice.
            if (!_clientWrapper.IsInitialised)
            {
                InitialiseClient(authority);
            }
            // The redirect URI and validation keys are set on every call, so a provider that
            // changes between embedded and external browser gets the matching redirect.
            _clientWrapper.SetRedirectUri(GetRedirectUri(authority));
            if (authority.SettingsConfigured)
            {
                _clientWrapper.SetValidationKeys(authority.Settings.JsonValidationKeys);
            }
        }

        public async Task<string> PrepareLoginAsync()
        {
            return await _clientWrapper.PrepareLoginAsync();
        }

        /// <summary>
        /// LoginEvent is raised for both outcomes. On error the credentials are null and IsError
        /// and ErrorMessage come from the token result, or from the exception that processing the
        /// response threw, which would otherwise escape this async void method.
        /// </summary>
        public async void ProcessResponse(string url)
        {
            TokenResult tokenResult;
            try
            {
                tokenResult = await _clientWrapper.ProcessResponseAsync(url);
            }
            catch (Exception e)
            {
                tokenResult = new TokenResult { IsError = true, ErrorMessage = e.Message };
            }

            // Credentials are built only for a successful result; on error subscribers get a
            // LogonResult holding null credentials.
            ITokenCredentials tokenCredentials = null;
            if (!tokenResult.IsError)
            {
                tokenCredentials = CreateCredentials(tokenResult);
            }

            LoginEvent(this, new LogonResult(tokenCredentials)
            {
                IsError = tokenResult.IsError,
                ErrorMessage = tokenResult.ErrorMessage
            });
        }

        public Task<ITokenCredentials> GetCredentialsAsync()
        {
            return _credentialsManager.GetCredentialsAsync();
        }

        public IConfigEditor GetConfigEditor()
        {
            return _configEditor;
        }

        private void InitialiseClient(OidcIdentityProvider authority)
        {
            if (authority == null)
            {
                throw new ArgumentNullException("authority");
            }
            // A relative or malformed authority URL stops here with ConfigurationInvalid before
            // the wrapper has been given any setting.
            if (!Uri.IsWellFormedUriString(authority.Url, UriKind.Absolute))
            {
                throw new ApiException(ErrorCode.ConfigurationInvalid, "The authority url " + authority.Url + " is invalid");
            }

            _clientWrapper.SetAuthority(authority);
            _clientWrapper.SetClientId(GetClientId());

            // Five standard scopes and nine API scopes, fourteen in all, are added before the
            // wrapper is initialised.
            AddStandardScopes();

            AddApiScopes();

            // Set only on the first initialisation, so GetSuccessfulLoginUri keeps returning the
            // first authority's URL even if later Initialise calls pass another one.
            SuccessfulLoginUri = authority.Url;

            _clientWrapper.Initialise();
        }

        private void AddStandardScopes()
        {
            _clientWrapper.AddScope("openid");
            _clientWrapper.AddScope("profile");
            _clientWrapper.AddScope("offline_access");
            _clientWrapper.AddScope("talralio.securitybroker");
            _clientWrapper.AddScope(ServiceRegistryValidate);
        }

        private void AddApiScopes()
        {
            List<string> scopes = new List<string>();

            scopes.Add(FileAllScope);
            scopes.Add(TaskEditScope);
            scopes.Add(OwnerEditScope);
            scopes.Add(TaskNewScope);
            scopes.Add(TasksAllScope);
            scopes.Add(OrgUsersAllScope);
            scopes.Add(OrgEnvReadScope);
            scopes.Add(OrgCompaniesReadScope);
            scopes.Add(SyncScope);

            foreach (var scope in scopes)
            {
                _clientWrapper.AddScope(scope);
            }
        }

        private ITokenCredentials CreateCredentials(TokenResult result)
        {
            return _credentialsManager.Create(result);
        }

        private string GetClientId()
        {
            // Each supported application maps to a fixed client ID; any application not listed
            // falls through to the NotSupportedException.
            switch (_application.Application)
            {
                case TalraLioApplication.Hub:
                    return ClientIds.Hub;
                case TalraLioApplication.Now:
                    return ClientIds.Now;
                case TalraLioApplication.NowDesigner:
                    return ClientIds.NowDesigner;
                case TalraLioApplication.CapMan:
                    return ClientIds.CapMan;
                case TalraLioApplication.TaskManager:
                    return "TASK_MANAGER_CLIENT_ID";
                case TalraLioApplication.FormsDesigner:
                    return "FORMS_DESIGNER_CLIENT_ID";
                case TalraLioApplication.ServerConfiguration:
                    return "SERVER_CONFIGURATION_CLIENT_ID";
                case TalraLioApplication.ExcelAddIn:
                    return "EXCEL_ADDIN_CLIENT_ID";
            }
            throw new NotSupportedException(String.Format("There is no Client ID configured for client application {0}", _application.Application));
        }

        private string GetRedirectUri(OidcIdentityProvider idp)
        {
            // With the embedded browser not allowed, the redirect goes to a loopback address from
            // the wrapper for the system browser to call.
            if (!idp.AllowEmbeddedBrowser)
                RedirectUri = _clientWrapper.GetLoopbackRedirectUri();
            else
            {
                // Otherwise the redirect uses the native scheme and host, with the lower-cased
                // application name as path; for Hub the path is "hub".
                UriBuilder builder = new UriBuilder()
                {
                    Scheme = Native.SchemeName,
                    Host = Native.RedirectHostName,
                    Path = _application.Application.ToString().ToLower()
                };
                RedirectUri = builder.ToString();
            }

            return RedirectUri;
        }

        public void SetLoginHint(string userName, string idP)
        {
            // A null idP keeps whichever identity provider the wrapper already has, while the
            // login hint is always replaced, even with null.
            if (idP != null)
                _clientWrapper.SetIdentityProvider(idP);

            _clientWrapper.SetLoginHint(userName);
        }

        public async Task<string> PrepareLogoutAsync(string idToken = null, string postLogoutRedirectUrl = null)
        {
            return await _clientWrapper.PrepareLogoutAsync(idToken, postLogoutRedirectUrl);
        }

        public string GetLoginRedirectUri(string url)
        {
            // The Uri constructor throws for a relative or malformed url. ParseQueryString decodes
            // the values, and the indexer returns null when there is no redirect_uri parameter.
            var uri = new Uri(url);
            var queryParameters = HttpUtility.ParseQueryString(uri.Query);

            return queryParameters["redirect_uri"];
        }

        public async Task<OpenIdSettings> GetOpenIdSettings(string url)
        {
            return await _clientWrapper.GetOpenIdSettings(url);
        }

        public string GetSuccessfulLoginUri()
        {
            return SuccessfulLoginUri;
        }
    }
}
