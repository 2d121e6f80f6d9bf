/*
 * Runs the client's login module and API session end to end against a ServerProcess. LoginFixture
 * is shared by every test in LoginTests. It starts the server, writes gateway and cache settings,
 * registers replacements for the WCF and SAML parts, and creates the session most tests use. Tests
 * sign in through OpenID Connect by fetching the provider's page and posting credentials, then log
 * that session on once through LoggedOn. They act through session services or the task page's
 * handlers and poll the server with ServerTask and Settled. A Context class drives the login
 * states, and TaskTimeouts bounds the awaits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.Practices.Prism.PubSubEvents;
using TalraLio.Client.API;
using TalraLio.Client.API.Common.Constants;
using TalraLio.Client.API.Common.Encryption;
using TalraLio.Client.API.Configuration;
using TalraLio.Client.Common.Configuration;
using TalraLio.Client.Module.Login;
using TalraLio.Client.Module.Login.Credentials;
using TalraLio.Client.Module.Login.Providers;
using TalraLio.Client.Module.Login.States;
using TalraLio.Client.Module.Login.Tokens;
using TalraLio.Client.Module.Login.Worker;
using TalraLio.Client.Oidc;
using TalraLio.Client.Oidc.Serialization;
using TalraLio.Core;
using TalraLio.Core.Credentials;
using TalraLio.Core.IdentityProviders;
using TalraLio.Server.Tests;
using Unity;
using Xunit;

namespace TalraLio.Login.Tests
{
    /// <summary>
    /// The stand-in server on a free loopback port, and the client API's session created through its own
    /// SessionProvider with the client's gateway setting pointed at that server. Mono has no WS-Trust, so the WCF
    /// half of the API (service resolver, WS-Trust token factory, hub service) is replaced by parts that refuse
    /// to be used; the login path under test is REST and OpenID Connect only.
    /// </summary>
    public sealed class LoginFixture : IDisposable
    {
        /// <summary>
        /// A cache folder unique to this fixture instance under the temp path. Sessions of this run
        /// read and write only there, and Dispose deletes the folder.
        /// </summary>
        private readonly string _cache = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "TalraLio.Login.Tests", Guid.NewGuid().ToString("N"));

        public LoginFixture()
        {
            Server = new ServerProcess();
            Application = new ClientApplication(TalraLioApplication.Hub);

            // The ConfigEditor works on the file named after the test assembly with .config
            // appended. The gateway address is written with its trailing slash trimmed, the same
            // form the first login test compares the authority against.
            ConfigEditor = new ConfigEditor(typeof(LoginFixture).Assembly.Location + ".config");
            ConfigEditor.SetAppSetting("ApiGatewayBaseAddress", Server.BaseAddress.AbsoluteUri.TrimEnd('/'));
            // The session's local cache: a folder of this run, not the user's.
            ConfigEditor.SetAppSetting("CacheLocation", _cache);

            // Registering into UnityConfiguration.Container before CreateSession means anything
            // resolved from that container from then on gets these replacements. SettingsProvider
            // is resolved from the same static container afterwards.
            Register(UnityConfiguration.Container);
            Session = new SessionProvider().CreateSession(Application);
            SettingsProvider = UnityConfiguration.Container.Resolve<TalraLio.Services.Factory.Interfaces.ISettingsProvider>();
        }

        /// <summary>A start of the program over this run's settings and local cache: the API's container made afresh, and its session.</summary>
        public ISession Start()
        {
            // Each Start builds a fresh container. RegisterTypes is private and static on
            // UnityConfiguration, so reflection invokes it to get the API's own registrations. The
            // same replacements and the shared application instance are added on top. The new
            // session shares the config editor, application and cache folder with the fixture's
            // session, which lets tests act as a restart or as a second user.
            var container = new UnityContainer();
            typeof(UnityConfiguration).GetMethod("RegisterTypes", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, new object[] { container });
            Register(container);
            container.RegisterInstance(Application);
            return container.Resolve<ISession>();
        }

        private void Register(IUnityContainer container)
        {
            // Every replacement is registered as an instance. The PlainXmlJwt object is registered
            // under three interfaces, so the token converter and both access token providers are
            // one object and read the same token.
            container.RegisterInstance<IConfigEditor>(ConfigEditor);
            container.RegisterInstance<TalraLio.Services.Factory.Interfaces.IServiceResolver>(new NoWcf());
            container.RegisterInstance<TalraLio.Client.API.Services.Providers.IHubServiceProvider>(new NoWcf());
            // OpenIdOnly holds the container itself, so it resolves the converter, logger and
            // clock when Create is called rather than when it is registered.
            container.RegisterInstance<TalraLio.Client.API.Tokens.ISecurityTokenProviderFactory>(new OpenIdOnly(container));
            var bearer = new PlainXmlJwt(container);
            container.RegisterInstance<TalraLio.Services.Common.ISecurityTokenConverter>(bearer);
            container.RegisterInstance<TalraLio.Client.API.Services.Helpers.IServiceRegistryManifestGenerator>(new RestManifest(Application));
            container.RegisterInstance<TalraLio.Rest.Client.Common.IAccessTokenProvider>(bearer);
            container.RegisterInstance<TalraLio.Client.API.Comms.IAccessTokenProvider>(bearer);
        }

        public ServerProcess Server { get; }

        public IClientApplication Application { get; }

        public ConfigEditor ConfigEditor { get; }

        public ISession Session { get; }

        /// <summary>
        /// Set once by LoginTests.LoggedOn and reused, so every test that awaits it shares one
        /// sign-in and one logon of Session, and gets the credentials for its direct server calls.
        /// </summary>
        public Task<(TalraLio.Core.Authentication.AuthenticationResult Result, ITokenCredentials Credentials)> LoggedOn { get; set; }

        /// <summary>
        /// Filled by the StateChanged handler that LogOn attaches. The handler locks the list while
        /// adding, and readers that check it for a state see every state since that logon.
        /// </summary>
        public List<TalraLio.Client.API.Comms.Session.States.State> SessionStates { get; } = new List<TalraLio.Client.API.Comms.Session.States.State>();

        public TalraLio.Services.Factory.Interfaces.ISettingsProvider SettingsProvider { get; }

        public void Dispose()
        {
            // The server is disposed first. Then the SQLite pools are cleared so pooled
            // connections release the cache database, and then the cache folder is deleted, with
            // an IOException from that delete ignored.
            Server.Dispose();
            System.Data.SQLite.SQLiteConnection.ClearAllPools();
            try { System.IO.Directory.Delete(_cache, true); } catch (System.IO.IOException) { }
        }

        /// <summary>The API's token provider factory without its WS-Trust half: token credentials get the API's OpenID token provider.</summary>
        private sealed class OpenIdOnly : TalraLio.Client.API.Tokens.ISecurityTokenProviderFactory
        {
            private readonly IUnityContainer _container;
            public OpenIdOnly(IUnityContainer container) { _container = container; }
            /// <summary>
            /// Only credentials that are ITokenCredentials get a provider: an
            /// OpenIdSecurityTokenProvider built from the container's converter, logger and
            /// date-time wrapper. Any other credentials make Create throw NotSupportedException, so
            /// a non-token logon fails at once.
            /// </summary>
            public TalraLio.Services.Factory.Interfaces.ISecurityTokenProvider Create(TalraLio.Core.Credentials.ICredentialsProvider credentialsProvider) =>
                credentialsProvider.GetCredentials() is ITokenCredentials
                    ? new TalraLio.Client.API.Tokens.OpenIdSecurityTokenProvider(credentialsProvider, _container.Resolve<TalraLio.Services.Common.ISecurityTokenConverter>(),
                        _container.Resolve<TalraLio.Client.API.Logging.ILogger>(), _container.Resolve<TalraLio.Client.API.Common.Wrappers.IDateTimeWrapper>())
                    : throw new NotSupportedException("No WS-Trust under Mono.");
        }

        /// <summary>
        /// The SAML round trip of the API's bearer token, which Mono cannot make (its System.IdentityModel has no Saml2
        /// types): SecurityTokenConverter wraps the access token as a "jwt" attribute of a SAML assertion and
        /// AccessTokenProvider takes it out of the session's security token with GetEmbeddedJwt. Here the same
        /// attribute, in plain XML.
        /// </summary>
        private sealed class PlainXmlJwt : TalraLio.Services.Common.ISecurityTokenConverter, TalraLio.Client.API.Comms.IAccessTokenProvider
        {
            private readonly IUnityContainer _container;
            public PlainXmlJwt(IUnityContainer container) { _container = container; }

            /// <summary>
            /// The access token overload wraps the token as a single claim of type jwt. The claims
            /// overload therefore builds XML with one Attribute named jwt holding the token.
            /// </summary>
            public System.IdentityModel.Tokens.SecurityToken Convert(string accessToken, DateTime expiryDate) =>
                Convert(new[] { new System.Security.Claims.Claim("jwt", accessToken) }, expiryDate);

            public System.IdentityModel.Tokens.SecurityToken Convert(IEnumerable<System.Security.Claims.Claim> claims, DateTime expiryDate)
            {
                // Each claim becomes an Attribute element with its type in Name and its value as
                // AttributeValue text. Token later finds the jwt value by an XPath on exactly this
                // shape, so the element names here and there must stay in step.
                var assertion = new System.Xml.Linq.XElement("Assertion", new System.Xml.Linq.XElement("AttributeStatement",
                    claims.Select(c => new System.Xml.Linq.XElement("Attribute", new System.Xml.Linq.XAttribute("Name", c.Type), new System.Xml.Linq.XElement("AttributeValue", c.Value)))));
                var xml = new System.Xml.XmlDocument();
                xml.LoadXml(assertion.ToString());
                // The token is valid from now until the given expiry. The XML goes through an
                // XmlDocument because GenericXmlSecurityToken takes an XmlElement.
                return new System.IdentityModel.Tokens.GenericXmlSecurityToken(xml.DocumentElement, null, DateTime.UtcNow, expiryDate, null, null, null);
            }

            /// <summary>
            /// Resolves the current ISecurityTokenProvider on every call, so the value read is
            /// whatever token the session holds at that moment. A token that is not a
            /// GenericXmlSecurityToken, or that has no jwt attribute, yields null through the
            /// null-conditional chain.
            /// </summary>
            private string Token() =>
                (_container.Resolve<TalraLio.Services.Factory.Interfaces.ISecurityTokenProvider>().GetSecurityToken() as System.IdentityModel.Tokens.GenericXmlSecurityToken)
                ?.TokenXml.SelectSingleNode("//Attribute[@Name='jwt']/AttributeValue")?.InnerText;

            public Task<string> GetAsync(System.Threading.CancellationToken cancellationToken = default) => Task.FromResult(Token());
            /// <summary>
            /// ReadJwtToken parses the token without validating it. With a null token it throws,
            /// while GetAsync above returns a completed task holding null.
            /// </summary>
            public System.IdentityModel.Tokens.Jwt.JwtSecurityToken GetJwtToken() => new System.IdentityModel.Tokens.Jwt.JwtSecurityTokenHandler().ReadJwtToken(Token());
        }

        /// <summary>
        /// The API's manifest without its WCF demands: those are found by loading every type of the API assembly,
        /// which Mono cannot do (no WS-Trust). The REST demands and the demanded versions are the generator's own.
        /// </summary>
        private sealed class RestManifest : TalraLio.Client.API.Services.Helpers.IServiceRegistryManifestGenerator
        {
            private readonly IClientApplication _application;
            public RestManifest(IClientApplication application) { _application = application; }

            public TalraLio.Rest.Client.ServiceRegistry.Models.Service GenerateServiceRegistryManifest()
            {
                // A real ServiceRegistryManifestGenerator is made for the application. Its private
                // GetRequiredServiceVersions and AddRestSpecifications are invoked by reflection:
                // the versions object from the first is passed to the second, which adds to
                // demands. The lookups use non-public instance flags, so if either method is
                // renamed or changes its parameters, GetMethod returns null and the Invoke call
                // throws.
                var generator = new TalraLio.Client.API.Services.Helpers.ServiceRegistryManifestGenerator(_application, new TalraLio.Client.API.Serialization.JsonSerializer());
                const System.Reflection.BindingFlags own = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
                var versions = generator.GetType().GetMethod("GetRequiredServiceVersions", own).Invoke(generator, null);
                var demands = new List<TalraLio.Rest.Client.ServiceRegistry.Models.Capability>();
                generator.GetType().GetMethod("AddRestSpecifications", own).Invoke(generator, new[] { demands, versions });
                // The manifest carries the application's name and version with the REST demands
                // only.
                return new TalraLio.Rest.Client.ServiceRegistry.Models.Service { Name = _application.Name, Version = _application.Version, Demands = demands };
            }
        }

        /// <summary>
        /// One class for both interfaces. Calls that would give a WCF address, endpoint, binding,
        /// identity type or hub service throw NotSupportedException from None.
        /// ShouldUseIdentityConfiguration answers false and the enable, reset and close calls do
        /// nothing, so code that only checks flags or tidies up can still run.
        /// </summary>
        private sealed class NoWcf : TalraLio.Services.Factory.Interfaces.IServiceResolver, TalraLio.Client.API.Services.Providers.IHubServiceProvider
        {
            private static Exception None() => new NotSupportedException("No WCF services under Mono.");
            public Uri GetRelativeAddress(Type serviceType) => throw None();
            public string GetEndpointName(Type serviceType) => throw None();
            public bool ShouldUseIdentityConfiguration(Type serviceType) => false;
            public System.ServiceModel.Channels.Binding GetBinding(Type contractType, TalraLio.Services.Factory.Interfaces.ISettingsProvider settingsProvider,
                TalraLio.Services.Factory.Interfaces.IEndpointAddressFactory endpointAddressFactory) => throw None();
            public Type GetIdentityType(Type serviceType, TalraLio.Services.Common.ServiceModel.AuthenticationType activeDirectory) => throw None();
            public void EnableFederatedLegacyServices() { }
            public TalraLio.Services.Common.Interfaces.IHubService GetInstance() => throw None();
            public void Reset() { }
            public void Close() { }
        }
    }

    /// <summary>
    /// The class fixture makes xUnit create one LoginFixture for all these tests and dispose it
    /// after the last. The server, cache, Session and the shared LoggedOn task are therefore common
    /// to every test here, and tasks, folders and templates made by one test stay visible to the
    /// next.
    /// </summary>
    public class LoginTests : IClassFixture<LoginFixture>
    {
        private readonly LoginFixture _f;

        public LoginTests(LoginFixture fixture)
        {
            _f = fixture;
        }

        /// <summary>The login module's objects, made as its LoginModule registers them.</summary>
        private sealed class Login
        {
            /// <summary>
            /// Assigned by MakeLogin in dependency order. The same Manager, Client and Protector
            /// feed the refresh handler behind the Worker's credentials, and tests reuse them to
            /// build more credentials factories.
            /// </summary>
            public LoginManager Manager;
            public OidcClientWrapper Client;
            public TokenProtector Protector;
            public LoginWorker Worker;
        }

        private Login MakeLogin()
        {
            var login = new Login();
            // The manager is built on the fixture's settings provider and session, and Initialise
            // on it later gives the authority. One protector instance goes to both the refresh
            // handler and the credentials factory, so a refresh token encrypted by one can be
            // decrypted by the other, which the refresh tests rely on.
            login.Manager = new LoginManager(_f.SettingsProvider, new AuthorityManager(_f.Session), new EventAggregator(), _f.Session);
            login.Client = new OidcClientWrapper(new JsonSerializer(), new LanguageHelper());
            login.Protector = new TokenProtector(new DataProtectorFactory());
            var credentialsFactory = new CredentialsFactory(new TokenManagerFactory(new TokenRefreshHandler(login.Manager, login.Client, login.Protector)), login.Protector);
            login.Worker = new LoginWorker(_f.Application, login.Client, _f.ConfigEditor, new CredentialsManager(_f.Application, credentialsFactory, _f.Session));
            return login;
        }

        /// <summary>The browser: the provider's sign-in page, sent back with the user's name and password; gives the redirect.</summary>
        private async Task<HttpResponseMessage> SignIn(string startUrl, string userName, string password)
        {
            // Redirects are not followed, so the provider's answer to the posted form comes back
            // as the redirect itself, and its Location header carries the authorization response
            // the worker processes.
            using (var browser = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }))
            {
                var page = await browser.GetStringAsync(startUrl);
                // Collects every hidden input on the page with a regex that expects type, name and
                // value in that order and a self-closing tag. Names and values are HTML-decoded. A
                // duplicate name would make ToDictionary throw.
                var fields = Regex.Matches(page, "<input type=\"hidden\" name=\"([^\"]*)\" value=\"([^\"]*)\"/>").Cast<Match>()
                    .ToDictionary(m => WebUtility.HtmlDecode(m.Groups[1].Value), m => WebUtility.HtmlDecode(m.Groups[2].Value));
                fields["username"] = userName;
                fields["password"] = password;
                // The target address is fixed relative to the server's base address and is not
                // read from the page, so the user name and password fields are added to the hidden
                // ones and posted there.
                return await browser.PostAsync(new Uri(_f.Server.BaseAddress, "/connect/authorize"), new FormUrlEncodedContent(fields));
            }
        }

        private async Task<(Login Login, LogonResult Result)> SignedIn(string userName = "author", string password = "author-pass")
        {
            // The worker is initialised with the authority only after that authority's OpenID
            // settings have been fetched from its URL and set on it. PrepareLoginAsync then gives
            // the start URL the browser step opens.
            var login = MakeLogin();
            var authority = (OidcIdentityProvider)login.Manager.Initialise();
            authority.Settings = await login.Worker.GetOpenIdSettings(authority.Url);
            login.Worker.Initialise(authority);
            var startUrl = await login.Worker.PrepareLoginAsync();

            var redirect = await SignIn(startUrl, userName, password);
            // Only a redirect counts as a sign-in the provider accepted. Any other status fails
            // here, before the worker sees a response.
            Assert.Equal(HttpStatusCode.Redirect, redirect.StatusCode);

            // The handler is attached before ProcessResponse, so an event raised during that call
            // is not missed. TrySetResult keeps the first result, and the 30 second timeout turns
            // a missing event into a TimeoutException.
            var done = new TaskCompletionSource<LogonResult>();
            login.Worker.LoginEvent += (s, r) => done.TrySetResult(r);
            login.Worker.ProcessResponse(redirect.Headers.Location.AbsoluteUri);
            var result = await done.Task.TimeoutAfter(TimeSpan.FromSeconds(30));
            return (login, result);
        }

        [Fact]
        public async Task Job2_login_finds_the_identity_provider_and_signs_in_with_token_credentials()
        {
            var (login, result) = await SignedIn();

            // Both URLs are compared with trailing slashes trimmed, so the authority found through
            // the manager must match the gateway address the fixture configured.
            Assert.Equal(_f.Server.BaseAddress.AbsoluteUri.TrimEnd('/'), login.Manager.Authority.Url.TrimEnd('/'));
            Assert.True(login.Manager.Authority.UseOpenIdConnect);
            Assert.False(result.IsError, result.ErrorMessage);
            // The sub claim is the user's id on the server. The session logon test below expects
            // the same value as Session.UserId.
            Assert.Equal("0b7e5a52-33f4-4d8e-9a0c-6c1f2d3e4a01", result.Credentials.User.FindFirst("sub").Value);
            Assert.False(string.IsNullOrEmpty(result.Credentials.AccessToken));
            // The server's token API takes the access token the login gave.
            using (var client = Authorised(result.Credentials.AccessToken))
            {
                // A 200 from the userinfo endpoint with the bearer token shows the server accepts
                // the access token the login produced.
                var me = await client.GetAsync(new Uri(_f.Server.BaseAddress, "/connect/userinfo"));
                Assert.Equal(HttpStatusCode.OK, me.StatusCode);
            }
        }

        /// <summary>The embedded browser's sign-in: the page sends it to the worker's redirect, which the login window's interceptor catches and hands to the worker the login states listen to.</summary>
        [Fact]
        public async Task Job2_the_embedded_browsers_redirect_is_caught_by_the_login_interceptor_and_signs_in()
        {
            var login = MakeLogin();
            var authority = (OidcIdentityProvider)login.Manager.Initialise();
            // AllowEmbeddedBrowser is the only change from SignedIn's setup, and it is set before
            // the settings fetch and before the worker is initialised with the authority.
            authority.AllowEmbeddedBrowser = true;
            authority.Settings = await login.Worker.GetOpenIdSettings(authority.Url);
            login.Worker.Initialise(authority);
            var redirect = await SignIn(await login.Worker.PrepareLoginAsync(), "author", "author-pass");

            var interceptor = new LoginInterceptor(login.Worker);
            // Match must return something for a GET to the redirect's Location, or the interceptor
            // would not take the request. Handle then passes the request to the same worker whose
            // LoginEvent gives the result.
            Assert.NotNull(interceptor.Match(redirect.Headers.Location, TalraLio.Shared.WebBrowserControl.HttpMethod.Get));
            var done = new TaskCompletionSource<LogonResult>();
            login.Worker.LoginEvent += (s, r) => done.TrySetResult(r);
            await interceptor.Handle(new BrowserRequest { Uri = redirect.Headers.Location }, null);
            var result = await done.Task.TimeoutAfter(TimeSpan.FromSeconds(30));
            Assert.False(result.IsError, result.ErrorMessage);
            Assert.False(string.IsNullOrEmpty(result.Credentials.AccessToken));
        }

        /// <summary>
        /// A minimal request for the handlers. Method is always GET whatever request is modelled,
        /// and tests set only Uri and, for saves, Body.
        /// </summary>
        private sealed class BrowserRequest : TalraLio.Shared.WebBrowserControl.IWebResourceRequest
        {
            public Uri Uri { get; set; }
            public TalraLio.Shared.WebBrowserControl.HttpMethod Method => TalraLio.Shared.WebBrowserControl.HttpMethod.Get;
            public string Body { get; set; }
            public Dictionary<string, string> Headers { get; } = new Dictionary<string, string>();
        }

        /// <summary>The fixture's session, logged on once with the login's token credentials; the states it went through.</summary>
        private Task<(TalraLio.Core.Authentication.AuthenticationResult Result, ITokenCredentials Credentials)> LoggedOn() => _f.LoggedOn ??= LogOn();

        /// <summary>
        /// Runs once per fixture through the ??= in LoggedOn. It signs in as the author, attaches
        /// the state recorder before Logon so states during the logon are caught, and returns the
        /// logon result with the credentials. A failed or faulted first attempt is kept too, and
        /// every later test reads that same outcome.
        /// </summary>
        private async Task<(TalraLio.Core.Authentication.AuthenticationResult, ITokenCredentials)> LogOn()
        {
            var (_, result) = await SignedIn();
            _f.Session.StateChanged += s => { lock (_f.SessionStates) _f.SessionStates.Add(s); };
            return (_f.Session.Logon(result.Credentials, 2057), result.Credentials);
        }

        [Fact]
        public async Task Job2_session_logs_on_over_the_hub_with_the_login_credentials_and_syncs()
        {
            Assert.Equal(TalraLio.Core.Authentication.AuthenticationResult.Success, (await LoggedOn()).Result);

            Assert.Equal(Guid.Parse("0b7e5a52-33f4-4d8e-9a0c-6c1f2d3e4a01"), _f.Session.UserId);
            // Contains, not a fixed sequence: SessionStates has collected every state change since
            // the first logon, in whichever test triggered it.
            Assert.Contains(TalraLio.Client.API.Comms.Session.States.State.Active, _f.SessionStates);
            // The resync's message is in the local cache: the server's priorities, read back through the session.
            var urgent = _f.Session.GetService<TalraLio.Client.API.Services.Interfaces.IPriorityService>().GetById(Guid.Parse("7c2b0f30-0000-4000-8000-000000000002"));
            // urgent is null when that priority is not in the cache. The null-conditional turns
            // that into a failed equality with a message rather than a NullReferenceException.
            Assert.Equal("Urgent", urgent?.Description);
        }

        [Fact]
        public async Task A_task_created_and_committed_through_the_session_is_stored_on_the_server()
        {
            var (result, credentials) = await LoggedOn();
            Assert.Equal(TalraLio.Core.Authentication.AuthenticationResult.Success, result);
            var tasks = _f.Session.GetService<TalraLio.Client.API.Services.Interfaces.ITaskService>();

            // SynchronousCreate returns the created task, and GetById then reads the cached copy,
            // which already carries the default priority named Normal.
            var created = tasks.SynchronousCreate(TalraLio.NetCommon.TaskType.GeneralTask, new TalraLio.Client.API.Model.TaskParameters { Title = "Letter to Dr Khan" });
            var cached = tasks.GetById(created.Id);
            Assert.Equal("Letter to Dr Khan", cached?.Title);
            Assert.Equal("Normal", cached.Priority?.Description);

            // An edit is kept in the cache, then the replication sends it.
            cached.Title = "Letter to Dr Khan, typed";
            tasks.Update(cached);
            tasks.Commit(cached);
            // ServerTask's predicate only looks for the word typed. The assert then checks the
            // exact serialized Title, so a partial or differently escaped title still fails.
            Assert.Contains("\"Title\":\"Letter to Dr Khan, typed\"", await ServerTask(credentials, created.Id, json => json.Contains("typed")));
        }

        [Fact]
        public async Task A_dictation_made_in_the_cache_is_sent_with_its_recording_and_plays_back()
        {
            var (result, credentials) = await LoggedOn();
            Assert.Equal(TalraLio.Core.Authentication.AuthenticationResult.Success, result);
            var tasks = _f.Session.GetService<TalraLio.Client.API.Services.Interfaces.ITaskService>();

            // As the recorder does: a new dictation in the cache, its recording in the file the cache names, then sent.
            var dictation = tasks.Create(TalraLio.NetCommon.TaskType.Dictation);
            var recording = System.Text.Encoding.ASCII.GetBytes("RIFF recorded words");
            System.IO.File.WriteAllBytes(dictation.Files.Single().FilePath, recording);
            dictation.Title = "Dictated letter";
            // The status is set to Send before Update and Commit, so the dictation goes up as
            // sent. The folder and state tests below show that this status is what moves a task
            // out of Drafts.
            dictation.Status = new TalraLio.Client.API.Model.Status { Id = TalraLio.NetCommon.PelriRo.DictationState.Send };
            tasks.Update(dictation);
            tasks.Commit(dictation);

            // The predicate waits for VoiceFile version 2, the upload of the recording, and not
            // merely for the task's creation. The content is then fetched from the files API at
            // that version and must equal the bytes written.
            var stored = Newtonsoft.Json.Linq.JObject.Parse(await ServerTask(credentials, dictation.Id,
                json => (int?)Newtonsoft.Json.Linq.JObject.Parse(json)["VoiceFile"]?["Version"] == 2));
            Assert.Equal("Dictated letter", (string)stored["Title"]);
            Assert.Equal(2, (int?)stored["VoiceFile"]?["Version"]);
            using (var client = Authorised(credentials.AccessToken))
            {
                var audio = await client.GetByteArrayAsync(new Uri(_f.Server.BaseAddress, $"/files/v1/files/{stored["VoiceFile"]["Id"]}/versions/2/content"));
                Assert.Equal(recording, audio);
            }

            // Opened again (as for playback), the task's voice file is the server's, and its recording downloads.
            var voice = tasks.Retrieve(dictation.Id).Files.Single(f => f.Type == (int)TalraLio.Services.Common.Model.FileType.Audio);
            Assert.Equal(2, voice.Version);
            var site = _f.Session.GetService<TalraLio.Client.API.Services.Interfaces.ISecurityService>().GetSiteData();
            var downloaded = await _f.Session.GetService<TalraLio.Client.API.Services.Interfaces.IFileService>()
                .DownloadFileAsync(voice.Id, voice.Version, site, new Progress<int>(), System.Threading.CancellationToken.None);
            Assert.Equal(recording, System.IO.File.ReadAllBytes(downloaded));
        }

        /// <summary>A dictation made in the cache with its work type's form instance (as 021's device import makes one) is created on the
        /// server with that form instance, which is no data field of it.</summary>
        [Fact]
        public async Task A_dictation_made_in_the_cache_with_a_form_instance_is_created_with_it_and_not_as_a_data_field()
        {
            var (result, credentials) = await LoggedOn();
            Assert.Equal(TalraLio.Core.Authentication.AuthenticationResult.Success, result);
            var tasks = _f.Session.GetService<TalraLio.Client.API.Services.Interfaces.ITaskService>();
            var dictation = tasks.Create(TalraLio.NetCommon.TaskType.Dictation);
            // BHFormInstanceId names the form instance, and profiling_parentname fills one of its
            // fields. The server's task must carry the instance as FormInstance, while DataFields
            // hold only Profiling.Client, so the instance key itself is not sent as a field.
            dictation.CustomAttributes.Add("BHFormInstanceId", TalraLio.NetCommon.Forms.Profiling.InstanceId.ToString());
            dictation.CustomAttributes["profiling_parentname"] = "Initech";
            tasks.Update(dictation);
            tasks.Commit(dictation);

            var stored = Newtonsoft.Json.Linq.JObject.Parse(await ServerTask(credentials, dictation.Id, json => json.Contains("Initech")));
            Assert.Equal(TalraLio.NetCommon.Forms.Profiling.InstanceId, (Guid)stored["FormInstance"]["Id"]);
            Assert.Equal(new[] { "Profiling.Client" }, stored["DataFields"].Select(f => (string)f["FieldName"]));
        }

        [Fact]
        public async Task A_dictation_sent_from_the_cache_is_reported_sent_not_failed_and_never_shown_as_a_draft()
        {
            var (result, credentials) = await LoggedOn();
            Assert.Equal(TalraLio.Core.Authentication.AuthenticationResult.Success, result);
            var tasks = _f.Session.GetService<TalraLio.Client.API.Services.Interfaces.ITaskService>();
            var dictation = tasks.Create(TalraLio.NetCommon.TaskType.Dictation);
            var states = new List<Guid>();
            var sent = new TaskCompletionSource<bool>();
            // The update handler records, under a lock, every status id the cache reports for this
            // dictation, so the test can check later that Draft never showed. The sent handler
            // completes once TasksSent names the dictation.
            TalraLio.Client.API.Services.Interfaces.TaskUpdatedHandler updated = (s, changed, updateId) => { lock (states) states.AddRange(changed.Where(t => t.Id == dictation.Id).Select(t => t.Status.Id)); };
            TalraLio.Client.API.Services.Interfaces.TasksSentHandler sentHandler = (s, list) => { if (list.Any(t => t.Id == dictation.Id)) sent.TrySetResult(true); };
            tasks.TasksUpdated += updated;
            tasks.TasksSent += sentHandler;
            try
            {
                // As the recorder sends it: the upload creates the task (a draft on the server), then updates it.
                dictation.Status = new TalraLio.Client.API.Model.Status { Id = TalraLio.NetCommon.PelriRo.DictationState.Send };
                tasks.Update(dictation);
                tasks.Commit(dictation);
                // Waits for Held on the server. Settled then waits until the queue is empty and
                // the server's ETag is in the cache, and only after that do the asserts read the
                // cached task.
                var stored = Newtonsoft.Json.Linq.JObject.Parse(await ServerTask(credentials, dictation.Id, json => json.Contains("\"Held\"")));
                await Settled(credentials, dictation.Id);

                // WhenAny against a 10 second delay: TasksSent must have been raised within that
                // time, or the given message is reported.
                Assert.True(await Task.WhenAny(sent.Task, Task.Delay(TimeSpan.FromSeconds(10))) == sent.Task, "TasksSent was not raised");
                var cached = tasks.GetById(dictation.Id);
                Assert.Equal(TalraLio.NetCommon.PelriRo.DictationState.Pending, cached.Status.Id);
                lock (states) Assert.DoesNotContain(TalraLio.NetCommon.PelriRo.DictationState.Draft, states);
                // Not failed: the upload's clean-up finds the voice file, which the cache keeps under the server's id.
                Assert.False(cached.Failed, cached.FailureMessage);
                Assert.Equal((Guid)stored["VoiceFile"]["Id"], cached.Files.Single().Id);
            }
            finally
            {
                // The handlers are removed in finally because the session outlives this test. Left
                // attached, they would keep running on updates from every later test on the shared
                // fixture.
                tasks.TasksUpdated -= updated;
                tasks.TasksSent -= sentHandler;
            }
        }

        [Fact]
        public async Task A_dictations_length_position_effort_and_use_for_corrections_saved_through_the_session_stay_after_the_push_and_read()
        {
            var (result, credentials) = await LoggedOn();
            Assert.Equal(TalraLio.Core.Authentication.AuthenticationResult.Success, result);
            var tasks = _f.Session.GetService<TalraLio.Client.API.Services.Interfaces.ITaskService>();

            // As the task page saves a recorded dictation: its length and position in tenths of a second.
            var dictation = tasks.Create(TalraLio.NetCommon.TaskType.Dictation);
            System.IO.File.WriteAllBytes(dictation.Files.Single().FilePath, System.Text.Encoding.ASCII.GetBytes("RIFF timed words"));
            dictation.Title = "Timed letter";
            // 25 and 10 stand for 2.5 s and 1.0 s. Together with the 30 minute effort estimate and
            // UseForCorrections, all four must survive the upload and the server's push back into
            // the cache.
            dictation.Length = 25;
            dictation.Position = 10;
            dictation.EffortEstimate = TimeSpan.FromMinutes(30);
            dictation.UseForCorrections = true;
            tasks.Update(dictation);
            tasks.Commit(dictation);
            await ServerTask(credentials, dictation.Id, json => json.Contains("Timed letter"));
            await Settled(credentials, dictation.Id);

            // After Settled, the cached task has been replaced by the server's push, so these
            // asserts show the values made the round trip. Open afterwards reads the server's copy
            // directly.
            var cached = tasks.GetById(dictation.Id);
            Assert.Equal(25, cached.Length);
            Assert.Equal(10, cached.Position);
            Assert.Equal(TimeSpan.FromMinutes(30), cached.EffortEstimate);
            Assert.True(cached.UseForCorrections);
            // The server's copy, as the open reads it.
            Assert.True(tasks.Open(dictation.Id).UseForCorrections);
        }

        /// <summary>
        /// As 066's task mapping saves an attachment the page added: an auxiliary file, action Add, its copy in the cache
        /// (under the cache root: on Linux a rooted path is taken as one under the root). Gives the task, the copy's
        /// path and the server's task once it names the file.
        /// </summary>
        private async Task<(Guid Task, string Path, Newtonsoft.Json.Linq.JObject Stored)> SavedAttachment(ITokenCredentials credentials, string title)
        {
            // Creates a general task, writes a uniquely named text file under the path helper's
            // root, and adds it with only the file name as FilePath. Update and Commit then send
            // it. The full path is returned so callers can delete the copy as the page would.
            var tasks = _f.Session.GetService<TalraLio.Client.API.Services.Interfaces.ITaskService>();
            var task = tasks.GetById(tasks.SynchronousCreate(TalraLio.NetCommon.TaskType.GeneralTask, new TalraLio.Client.API.Model.TaskParameters { Title = title }).Id);
            // The GUID in the file name keeps copies from different tests and runs apart in the
            // shared cache root.
            var path = System.IO.Path.Combine(UnityConfiguration.Container.Resolve<TalraLio.Client.API.Common.Utility.IPathHelper>().GetRootPath(), "minutes-" + Guid.NewGuid().ToString("N") + ".txt");
            System.IO.File.WriteAllText(path, "Minutes of the meeting");
            task.Files.Add(new TalraLio.Client.API.Model.TaskFile
            {
                Id = Guid.NewGuid(), Type = 1, FilePath = System.IO.Path.GetFileName(path), Action = 1, OwnerId = _f.Session.UserId,
                AuxiliaryFile = new TalraLio.Client.API.Model.AuxiliaryFile { Type = 0, Name = "minutes.txt", Description = string.Empty }
            });
            tasks.Update(task);
            tasks.Commit(task);
            return (task.Id, path, Newtonsoft.Json.Linq.JObject.Parse(await ServerTask(credentials, task.Id, json => json.Contains("minutes.txt"))));
        }

        [Fact]
        public async Task An_attachment_the_task_page_adds_is_created_on_the_files_API_and_named_in_the_task()
        {
            var (result, credentials) = await LoggedOn();
            Assert.Equal(TalraLio.Core.Authentication.AuthenticationResult.Success, result);

            var (_, _, stored) = await SavedAttachment(credentials, "With minutes");
            // Single on Files means the server's task names exactly one file, the attachment. Its
            // content is then read from the files API by that file's id.
            var file = stored["Files"]?.Single();
            Assert.Equal("minutes.txt", (string)file?["Name"]);
            using (var client = Authorised(credentials.AccessToken))
            {
                Assert.Equal("Minutes of the meeting", await client.GetStringAsync(new Uri(_f.Server.BaseAddress, $"/files/v1/files/{file["Id"]}/content")));
            }
        }

        [Fact]
        public async Task A_saved_attachment_the_task_page_removes_is_deleted_on_the_files_API_with_the_tasks_other_changes()
        {
            var (result, credentials) = await LoggedOn();
            Assert.Equal(TalraLio.Core.Authentication.AuthenticationResult.Success, result);
            var tasks = _f.Session.GetService<TalraLio.Client.API.Services.Interfaces.ITaskService>();
            var (id, path, stored) = await SavedAttachment(credentials, "Minutes removed");
            var fileId = (string)stored["Files"].Single()["Id"];
            // Settled before the edit, so the push of the save that created the file is in the
            // cache and the removal starts from the server's ETag.
            await Settled(credentials, id);

            // As the page removes it: 066 DeleteFile deletes the cached copy, the task mapping marks the file Delete.
            System.IO.File.Delete(path);
            var task = tasks.GetById(id);
            // The file entry is marked with action 3 after its copy is deleted from disk, and a
            // title change goes in the same commit. The server must drop the file from Files, and
            // the files API must answer 404 for it.
            task.Files.Single(f => f.Id == Guid.Parse(fileId)).Action = 3;
            task.Title = "Minutes removed, retitled";
            tasks.Update(task);
            tasks.Commit(task);

            var updated = Newtonsoft.Json.Linq.JObject.Parse(await ServerTask(credentials, id, json => json.Contains("retitled")));
            Assert.Equal("Minutes removed, retitled", (string)updated["Title"]);
            Assert.Empty(updated["Files"]);
            using (var client = Authorised(credentials.AccessToken))
            {
                Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync(new Uri(_f.Server.BaseAddress, "/files/v1/files/" + fileId))).StatusCode);
            }
        }

        [Fact]
        public async Task A_task_saved_with_a_work_type_and_a_field_keeps_both_after_the_push()
        {
            var (result, credentials) = await LoggedOn();
            Assert.Equal(TalraLio.Core.Authentication.AuthenticationResult.Success, result);
            var tasks = _f.Session.GetService<TalraLio.Client.API.Services.Interfaces.ITaskService>();
            var letter = Guid.Parse("9e4d2f50-0000-4000-8000-000000000001");
            // As the task page creates it: with the chosen work type and no workflow, which the server takes from the work type.
            var task = tasks.GetById(tasks.SynchronousCreate(TalraLio.NetCommon.TaskType.GeneralTask, new TalraLio.Client.API.Model.TaskParameters { Title = "Profiled", WorkTypeId = letter }).Id);
            Assert.Equal(Guid.Parse("8d3c1e40-0000-4000-8000-000000000001"), task.Workflow?.Id);

            // Its profiling form's Client field saved.
            task.CustomAttributes["profiling_parentname"] = "Acme";
            tasks.Update(task);
            tasks.Commit(task);
            // Settled waits for the push, so GetById reads what the server sent back. Both the
            // work type and the field must still be there after that push replaced the cached
            // task.
            await Settled(credentials, task.Id);

            var pushed = tasks.GetById(task.Id);
            Assert.Equal(letter, pushed.WorkType);
            Assert.Equal("Acme", pushed.CustomAttributes["profiling_parentname"]);
        }

        /// <summary>
        /// A dictation's profiling dates (the date of birth, the start date and time) saved where the clock is behind UTC are read back from
        /// the server as saved (018 DataFieldMapper sends them as UTC and reads them back as UTC), as opening the task reads it.
        /// </summary>
        [Fact]
        public async Task Profiling_dates_saved_west_of_UTC_read_back_from_the_server_as_saved()
        {
            var (result, credentials) = await LoggedOn();
            Assert.Equal(TalraLio.Core.Authentication.AuthenticationResult.Success, result);
            var tasks = _f.Session.GetService<TalraLio.Client.API.Services.Interfaces.ITaskService>();
            // TZ is saved, set to a zone behind UTC, and the TimeZoneInfo cache cleared so the
            // runtime picks up the new local zone. The finally block restores the variable and
            // clears again, so later tests on the shared fixture run in the original zone.
            var zone = Environment.GetEnvironmentVariable("TZ");
            Environment.SetEnvironmentVariable("TZ", "America/New_York");
            TimeZoneInfo.ClearCachedData();
            try
            {
                var task = tasks.GetById(tasks.SynchronousCreate(TalraLio.NetCommon.TaskType.GeneralTask, new TalraLio.Client.API.Model.TaskParameters { Title = "Dated" }).Id);
                task.CustomAttributes["BHFormInstanceId"] = TalraLio.NetCommon.Forms.Profiling.InstanceId.ToString();
                // One value holds only a date and the other a date with a time. BHFormInstanceId
                // is set as in the form instance test above, and the poll waits until
                // Profiling.StartDate is on the server.
                task.CustomAttributes["profiling_datetime"] = "2024/05/01";
                task.CustomAttributes["profiling_startdate"] = "2024/05/01 09:00";
                tasks.Update(task);
                tasks.Commit(task);
                await ServerTask(credentials, task.Id, json => json.Contains("Profiling.StartDate"));

                // Retrieve reads the task back from the server. Each value must come back as the
                // same string, with neither the hour nor the day shifted by the zone offset.
                var read = tasks.Retrieve(task.Id);
                Assert.Equal("2024/05/01", read.CustomAttributes["profiling_datetime"]);
                Assert.Equal("2024/05/01 09:00", read.CustomAttributes["profiling_startdate"]);
            }
            finally
            {
                Environment.SetEnvironmentVariable("TZ", zone);
                TimeZoneInfo.ClearCachedData();
            }
        }

        [Fact]
        public async Task The_local_folders_list_the_session_users_tasks_by_their_state()
        {
            Assert.Equal(TalraLio.Core.Authentication.AuthenticationResult.Success, (await LoggedOn()).Result);
            var tasks = _f.Session.GetService<TalraLio.Client.API.Services.Interfaces.ITaskService>();
            var folders = _f.Session.GetService<TalraLio.Client.API.Services.Interfaces.IFolderService>().GetAll();
            // Local looks a folder up by name with Single, so each name must occur exactly once
            // among the session's folders.
            Guid Local(string name) => folders.Single(f => f.Name == name).Id;
            // A folder's counts add up its tasks' lengths: none at all is nothing, not a failure.
            Assert.Equal(0, _f.Session.GetService<TalraLio.Client.API.Services.Interfaces.IFolderService>().GetFolderCounts(Local("Completed")).Pending.Duration);

            // The folders are the server's, under Local; a task is listed in the one of its state.
            var dictation = tasks.Create(TalraLio.NetCommon.TaskType.Dictation);
            // A new dictation is listed in Drafts and not in Outbox. After its status is set to
            // Send and Update runs, with no Commit, it is in Outbox and in neither Drafts nor Work
            // in progress, so folder membership follows the cached status.
            Assert.Contains(dictation.Id, tasks.GetTasksInFolder(Local("Drafts")).Select(t => t.Id));
            Assert.DoesNotContain(dictation.Id, tasks.GetTasksInFolder(Local("Outbox")).Select(t => t.Id));

            dictation.Status = new TalraLio.Client.API.Model.Status { Id = TalraLio.NetCommon.PelriRo.DictationState.Send };
            tasks.Update(dictation);
            Assert.Contains(dictation.Id, tasks.GetTasksInFolder(Local("Outbox")).Select(t => t.Id));
            Assert.DoesNotContain(dictation.Id, tasks.GetTasksInFolder(Local("Drafts")).Select(t => t.Id));
            Assert.DoesNotContain(dictation.Id, tasks.GetTasksInFolder(Local("Work in progress")).Select(t => t.Id));
        }

        [Fact]
        public async Task The_session_reads_users_work_types_and_priorities_from_the_server()
        {
            Assert.Equal(TalraLio.Core.Authentication.AuthenticationResult.Success, (await LoggedOn()).Result);
            var query = new TalraLio.Rest.Client.Tasks.Queries.FilteredQueryParameters { Limit = 50 };

            var me = await _f.Session.GetService<TalraLio.Client.API.Services.Interfaces.IUserService>().GetUserByIdAsync(_f.Session.UserId);
            // The display name comes from GetUserByIdAsync on the session's own user id, so it is
            // the server's record of the signed-in author.
            Assert.Equal("Alex Author", me.DisplayName);
            // A work type's default workflow is its routing; its default effort is in minutes.
            var letter = (await _f.Session.GetService<TalraLio.Client.API.Services.Interfaces.IWorkTypeService>().GetWorkTypesAsync(query)).Items.Single(w => w.Name == "Letter");
            Assert.Equal("Typing", letter.IWR.DefaultWorkflowName);
            // A priority's colour is a Windows RGB value: red in the low byte.
            var urgent = (await _f.Session.GetService<TalraLio.Client.API.Services.Interfaces.IPriorityService>().GetPriorities(query)).Items.Single(p => p.DisplayName == "Urgent");
            // 200 in the low byte with zero above it is red at intensity 200 of 255, with no green
            // or blue.
            Assert.Equal(200, urgent.Colour);
        }

        [Fact]
        public async Task The_author_pickers_search_finds_the_matching_author_and_not_the_typist()
        {
            Assert.Equal(TalraLio.Core.Authentication.AuthenticationResult.Success, (await LoggedOn()).Result);
            // A lower-case search term with a page size of 20 from page 0, leaving out disabled
            // users. GetAuthors must return the author alone, so a matching user who is not an
            // author is not listed.
            var condition = new UserSearchCondition { SearchTerm = "alex", PageSize = 20, PageNumber = 0, ExcludeDisabledUsers = true };

            var found = _f.Session.GetService<TalraLio.Client.API.Services.Interfaces.IUserService>().GetAuthors(condition, null, out _);

            Assert.Equal(new[] { "Alex Author" }, found.Select(u => u.DisplayName));
        }

        [Fact]
        public async Task A_users_relationship_added_as_the_edit_user_window_does_is_saved_on_the_server()
        {
            Assert.Equal(TalraLio.Core.Authentication.AuthenticationResult.Success, (await LoggedOn()).Result);
            var users = _f.Session.GetService<TalraLio.Client.API.Services.Interfaces.IUserService>();
            var typist = Guid.Parse("0b7e5a52-33f4-4d8e-9a0c-6c1f2d3e4a02");

            // The window's user list (041 UserProvider, the user's own id left out) gives its pages as its virtualising list
            // numbers them, from 0: the typist is on the first page and not on the next.
            var list = new TalraLio.Client.Module.TaskList.Virtualisation.UserProvider(_f.ConfigEditor, _f.Session);
            // ApplyFilter is called twice before pages are read: first with a blank search text,
            // then with the ids to leave out, here the session's own user.
            list.ApplyFilter(" ");
            list.ApplyFilter(new[] { _f.Session.UserId });
            // Page 0 holds only the typist and page 1 is empty, so with the own user left out the
            // list has exactly one user.
            Assert.Equal(new[] { typist }, list.GetPagedItems(0).Select(u => u.UserGuid));
            Assert.Empty(list.GetPagedItems(1));

            // As 041's UserViewModel: the user loaded with its relationships, one added, saved against those it had.
            var user = await users.GetUserByIdAsync(_f.Session.UserId);
            // The ids before the change are captured first, because UpdateRelationshipsAsync is
            // given both the edited user and the earlier ids to compare against.
            var initial = user.Relationships.Select(r => r.UserId).ToArray();
            user.Relationships.Add(new TalraLio.Client.API.Model.UserRelationship { UserId = typist });
            await users.UpdateRelationshipsAsync(user, initial);

            Assert.Contains(typist, (await users.GetUserByIdAsync(_f.Session.UserId)).Relationships.Select(r => r.UserId));
        }

        [Fact]
        public async Task A_task_sent_for_typing_then_opened_and_completed_ends_in_the_completed_folder_and_a_search_for_completed_tasks_or_by_who_completed_it_finds_it()
        {
            Assert.Equal(TalraLio.Core.Authentication.AuthenticationResult.Success, (await LoggedOn()).Result);
            var tasks = _f.Session.GetService<TalraLio.Client.API.Services.Interfaces.ITaskService>();
            var typing = Guid.Parse("8d3c1e40-0000-4000-8000-000000000001");
            // Created on the workflow held in typing. SelectOption moves it from the first step
            // with the task's ETag. Open then locks it, and the opened task must be InProgress on
            // the second step.
            var task = tasks.SynchronousCreate(TalraLio.NetCommon.TaskType.GeneralTask, new TalraLio.Client.API.Model.TaskParameters { Title = "Through the workflow", WorkflowId = typing });

            // The Dictate step's "Send for typing", then the typist opens (locks) it on the Type step and completes it.
            tasks.SelectOption(task.Id, typing, Guid.Parse("8d3c1e40-0000-4000-8000-0000000000a1"), Guid.Parse("8d3c1e40-0000-4000-8000-0000000000b1"), task.ETag);
            var opened = tasks.Open(task.Id);
            Assert.Equal(TalraLio.NetCommon.PelriRo.DictationState.InProgress, opened.Status.Id);
            Assert.Equal(Guid.Parse("8d3c1e40-0000-4000-8000-0000000000a2"), opened.WorkflowStep);
            tasks.SelectOption(task.Id, typing, opened.WorkflowStep, Guid.Parse("8d3c1e40-0000-4000-8000-0000000000b3"), opened.ETag);

            var completed = _f.Session.GetService<TalraLio.Client.API.Services.Interfaces.IFolderService>().GetAll().Single(f => f.Name == "Completed").Id;
            // Up to 300 polls of 100 ms, about 30 s, for the task to appear in Completed. The
            // asserts after the loop fail with the last state read if it never does.
            for (var i = 0; i < 300 && !tasks.GetTasksInFolder(completed).Any(t => t.Id == task.Id); i++) await Task.Delay(100);
            Assert.Equal(TalraLio.NetCommon.PelriRo.DictationState.Complete, tasks.GetById(task.Id).Status.Id);
            Assert.Contains(task.Id, tasks.GetTasksInFolder(completed).Select(t => t.Id));

            // The search page's search for completed tasks ("state eq 'complete'") finds it.
            var container = Handlers();
            // The handler gets this container, and the builder registered here turns the query
            // string into the search, on top of Handlers' session and serializer.
            container.RegisterType<TalraLio.Module.Tasks.Search.Rest.ISearchPredicateBuilder<TalraLio.Rest.Client.Tasks.Queries.FilteredTaskQueryParameters>, TalraLio.Module.Tasks.Search.Rest.TasksSearchPredicateBuilder>();
            var found = await new TalraLio.Module.Tasks.Interceptors.GetTasksHandler(container)
                .Handle(new BrowserRequest { Uri = new Uri("http://local.talralio.com/tasks?state=" + TalraLio.NetCommon.PelriRo.DictationState.Complete) }, null);
            Assert.Contains(task.Id.ToString(), Listed(found, "id"));
            // And its search for tasks completed by the user (who held its lock) finds it.
            var completedBy = await new TalraLio.Module.Tasks.Interceptors.GetTasksHandler(container)
                .Handle(new BrowserRequest { Uri = new Uri("http://local.talralio.com/tasks?completedBy=" + _f.Session.UserId + "&state!=" + TalraLio.NetCommon.PelriRo.DictationState.Deleted) }, null);
            // The second search combines completedBy with a state!= filter that leaves out deleted
            // tasks. It must find the task the session user completed while holding its lock.
            Assert.Contains(task.Id.ToString(), Listed(completedBy, "id"));
        }

        /// <summary>
        /// A task the author sends for typing reaches the typist's client (a second session, logged on as the typist) in the
        /// typist's folder of the author's tasks, counted there as pending, and its adding to that folder is kept for a
        /// notification by 041's filter, the typist having asked for that folder's notifications.
        /// </summary>
        [Fact]
        public async Task A_task_the_author_sends_for_typing_reaches_the_typists_folder_of_the_authors_tasks_with_a_notification()
        {
            var (result, credentials) = await LoggedOn();
            Assert.Equal(TalraLio.Core.Authentication.AuthenticationResult.Success, result);
            // A second sign-in as the typist. Start makes a separate session, which is logged on
            // with those credentials while the author keeps the fixture's session.
            var (_, signedIn) = await SignedIn("typist", "typist-pass");
            var typist = _f.Start();
            Assert.Equal(TalraLio.Core.Authentication.AuthenticationResult.Success, typist.Logon(signedIn.Credentials, 2057));
            var folders = typist.GetService<TalraLio.Client.API.Services.Interfaces.IFolderService>();
            var folder = folders.GetAll().Single(f => f.Name == "Alex Author");
            // The typist switches on notifications for the folder of the author's tasks and saves
            // that before subscribing. The source completes on the first TasksAddedToFolders that
            // includes this folder.
            folder.ReceiveNotifications = true;
            folders.UpdateFolderNotificationSettings(folder);
            var added = new TaskCompletionSource<IDictionary<TalraLio.Client.API.Model.Folder, IList<TalraLio.Client.API.Model.Task>>>();
            folders.TasksAddedToFolders += (s, folderTasks, id) => { if (folderTasks.Keys.Any(f => f.Id == folder.Id)) added.TrySetResult(folderTasks); };

            var tasks = _f.Session.GetService<TalraLio.Client.API.Services.Interfaces.ITaskService>();
            var typing = Guid.Parse("8d3c1e40-0000-4000-8000-000000000001");
            var task = tasks.SynchronousCreate(TalraLio.NetCommon.TaskType.GeneralTask, new TalraLio.Client.API.Model.TaskParameters { Title = "For the typist", WorkflowId = typing });
            // A new task is the author's open one: released, then sent from the task list (041's batch, the Dictate step's "Send for typing").
            await Settled(credentials, task.Id);
            tasks.Unlock(task.Id);
            // The task is read again after Unlock, so SelectOption is given the ETag current after
            // the release.
            task = tasks.GetById(task.Id);
            tasks.SelectOption(task.Id, typing, Guid.Parse("8d3c1e40-0000-4000-8000-0000000000a1"), Guid.Parse("8d3c1e40-0000-4000-8000-0000000000b1"), task.ETag);

            var notified = await added.Task.TimeoutAfter(TimeSpan.FromSeconds(30));
            var typistsTasks = typist.GetService<TalraLio.Client.API.Services.Interfaces.ITaskService>();
            var listed = typistsTasks.GetTasksInFolder(folder.Id).ToList();
            Assert.Contains(task.Id, listed.Select(t => t.Id));
            Assert.Equal(TalraLio.NetCommon.PelriRo.DictationState.Pending, listed.Single(t => t.Id == task.Id).Status.Id);
            // The folder's Count must equal the number of listed tasks that are pending, so the
            // count covers pending tasks only.
            Assert.Equal(listed.Count(t => t.Status.Id == TalraLio.NetCommon.PelriRo.DictationState.Pending), folders.GetFolderCounts(folder.Id).Count.Count);
            // The filter is built over the typist's session and given the dictionary from the
            // notification. With notifications on for the folder, the task must be kept under it.
            var kept = new TalraLio.Client.Module.TaskList.Helpers.FolderNotificationFilter(new TalraLio.Client.Module.TaskList.Helpers.FolderRightsManager(typist, new EventAggregator()))
                .FilterFolderNotifications(notified);
            Assert.Contains(task.Id, kept.Single(f => f.Key.Id == folder.Id).Value.Select(t => t.Id));

            // The typist opens it from the task list (029 OpenHelper with its validator), then reads it on the task page (066 GetTaskHandler).
            var opened = new List<TalraLio.Client.Infrastructure.Events.OpenTaskEventArgs>();
            var events = new EventAggregator();
            events.GetEvent<TalraLio.Client.Infrastructure.Events.OpenTaskEvent>().Subscribe(opened.Add);
            var downloads = new Moq.Mock<TalraLio.Client.Common.Infrastructure.Helpers.IDownloadManager>();
            downloads.Setup(d => d.DownloadFiles(Moq.It.IsAny<IList<TalraLio.Client.API.Model.TaskFile>>())).Returns(Task.CompletedTask);
            var errors = new Moq.Mock<TalraLio.Client.Common.Infrastructure.Interaction.Helpers.IErrorDispatcher>();
            var helper = new TalraLio.Client.Infrastructure.Helpers.ActionHelpers.OpenHelper(typist, events, errors.Object,
                new TalraLio.Client.Infrastructure.Helpers.ITaskValidator[] { new TalraLio.Client.Infrastructure.Helpers.TaskValidator(typist) },
                downloads.Object, new Moq.Mock<TalraLio.Client.Common.Infrastructure.Interfaces.ITaskWindowStateService>().Object);
            var errorsSeen = new List<string>();
            // Every dispatched error is recorded by its code. The setup follows the helper's
            // construction, which works because a Moq setup applies to any call made after it.
            errors.Setup(e => e.DispatchTaskError(Moq.It.IsAny<TalraLio.Client.API.Model.Task>(), Moq.It.IsAny<ErrorCode>(), Moq.It.IsAny<TalraLio.Client.Common.Infrastructure.Interaction.Helpers.TaskAction>(), Moq.It.IsAny<Action<Microsoft.Practices.Prism.Interactivity.InteractionRequest.INotification>>(), Moq.It.IsAny<ApiException>()))
                .Callback<TalraLio.Client.API.Model.Task, ErrorCode, TalraLio.Client.Common.Infrastructure.Interaction.Helpers.TaskAction, Action<Microsoft.Practices.Prism.Interactivity.InteractionRequest.INotification>, ApiException>((t, c, a, n, l) => errorsSeen.Add(c.ToString()));
            // Action returning null with no recorded errors means the open went through. The
            // OpenTaskEvent then carries the task locked by the typist.
            Assert.Null(helper.Action(listed.Single(t => t.Id == task.Id)));
            Assert.Equal("", string.Join(",", errorsSeen));
            Assert.Equal(typist.UserId, opened.Single().Task.LockedBy);
            var container = TaskPageHandlers();
            // The typist's session registered here replaces the author's session registered by
            // Handlers, so the page reads the task as the typist sees it and names the author as
            // author and requester.
            container.RegisterInstance(typist);
            var page = Newtonsoft.Json.Linq.JObject.Parse(new System.IO.StreamReader((await new TalraLio.Module.Tasks.Interceptors.GetTaskHandler(container)
                .Handle(new BrowserRequest { Uri = new Uri("http://local.talralio.com/task/" + task.Id) }, null)).Content).ReadToEnd());
            Assert.Equal(_f.Session.UserId.ToString(), (string)page["author"]);
            Assert.Equal("Alex Author", (string)page["requestedByUser"]["displayName"]);

            // The typist returns it to the author (the Type step's "Return to author") and releases it (029 UnlockHelper's Unlock).
            var held = opened.Single().Task;
            // The typist returns the task from the step it held, with that ETag, and then releases
            // the lock.
            typistsTasks.SelectOption(task.Id, typing, held.WorkflowStep, Guid.Parse("8d3c1e40-0000-4000-8000-0000000000b2"), held.ETag);
            typistsTasks.Unlock(task.Id);
            TalraLio.Client.API.Model.Task back = null;
            // | binds tighter than &&, so the condition is i < 300 and (step not yet back or still
            // locked). The left operand assigns back before LockedBy is read on each pass.
            for (var i = 0; i < 300 && (back = tasks.GetById(task.Id)).WorkflowStep != Guid.Parse("8d3c1e40-0000-4000-8000-0000000000a1") | back.LockedBy != null; i++) await Task.Delay(100);
            Assert.Equal(Guid.Parse("8d3c1e40-0000-4000-8000-0000000000a1"), back.WorkflowStep);
            Assert.Null(back.LockedBy);
            // The typist's folder is polled until the returned task leaves it.
            for (var i = 0; i < 300 && typistsTasks.GetTasksInFolder(folder.Id).Any(t => t.Id == task.Id); i++) await Task.Delay(100);
            Assert.DoesNotContain(task.Id, typistsTasks.GetTasksInFolder(folder.Id).Select(t => t.Id));
            // Ends the typist's second session. The author's fixture session stays logged on for
            // the other tests.
            typist.LogOff();
        }

        /// <summary>Opening a task the typist has taken: the server refuses the lock, and the open fails as locked (the client's lock error).</summary>
        [Fact]
        public async Task A_task_another_user_has_open_is_refused_as_locked()
        {
            var (result, credentials) = await LoggedOn();
            Assert.Equal(TalraLio.Core.Authentication.AuthenticationResult.Success, result);
            var tasks = _f.Session.GetService<TalraLio.Client.API.Services.Interfaces.ITaskService>();
            var id = tasks.SynchronousCreate(TalraLio.NetCommon.TaskType.GeneralTask, new TalraLio.Client.API.Model.TaskParameters { Title = "Held by the typist" }).Id;
            // A new task is the author's open one: released, and the typist's to take.
            await Settled(credentials, id);
            tasks.Unlock(id);
            // The typist takes the lock straight on the REST API with a token from the server, not
            // through a client session.
            using (var typist = Authorised(await _f.Server.TokenFor("typist", "typist-pass")))
                Assert.True((await typist.PostAsync(new Uri(_f.Server.BaseAddress, "/tasks/v1/tasks/" + id + "/lock"), null)).IsSuccessStatusCode);

            // Record.Exception captures what Open throws. It must be an ApiException or a subclass
            // with ErrorCode TaskLocked, and a null from no exception fails IsAssignableFrom.
            var refused = Assert.IsAssignableFrom<ApiException>(Record.Exception(() => tasks.Open(id)));
            Assert.Equal(ErrorCode.TaskLocked, refused.ErrorCode);
        }

        [Fact]
        public async Task A_comment_and_then_a_deletion_committed_through_the_session_reach_the_server()
        {
            var (result, credentials) = await LoggedOn();
            Assert.Equal(TalraLio.Core.Authentication.AuthenticationResult.Success, result);
            var tasks = _f.Session.GetService<TalraLio.Client.API.Services.Interfaces.ITaskService>();
            var task = tasks.GetById(tasks.SynchronousCreate(TalraLio.NetCommon.TaskType.GeneralTask, new TalraLio.Client.API.Model.TaskParameters { Title = "Commented" }).Id);

            task.Comments.Add(new TalraLio.Client.API.Model.TaskComment { Id = Guid.NewGuid(), Comment = "Please check the date", Action = 1, Date = DateTime.UtcNow, UserId = _f.Session.UserId });
            tasks.Update(task);
            tasks.Commit(task);
            Assert.Contains("Please check the date", await ServerTask(credentials, task.Id, json => json.Contains("Please check the date")));

            // A task is deleted once its update has gone (a delete is refused while one is queued) and the server's
            // push of that update is in the cache (applied after the deletion, it would put the task back as it was).
            await Settled(credentials, task.Id);
            // Delete returns the task marked deleted, and Commit sends it. The server's State must
            // become Deleted.
            tasks.Commit(tasks.Delete(task.Id));
            Assert.Contains("\"State\":\"Deleted\"", await ServerTask(credentials, task.Id, json => json.Contains("\"Deleted\"")));
        }

        /// <summary>A comment the task page adds (066 PutTaskHandler) reaches the server as a text comment with its author and date, and
        /// one the typist adds there shows on the author's next open.</summary>
        [Fact]
        public async Task A_comment_the_task_page_adds_reaches_the_server_as_a_text_comment_and_the_typists_reply_shows_on_the_next_open()
        {
            var (result, credentials) = await LoggedOn();
            Assert.Equal(TalraLio.Core.Authentication.AuthenticationResult.Success, result);
            var tasks = _f.Session.GetService<TalraLio.Client.API.Services.Interfaces.ITaskService>();
            var container = TaskPageHandlers();
            var id = tasks.SynchronousCreate(TalraLio.NetCommon.TaskType.GeneralTask, new TalraLio.Client.API.Model.TaskParameters { Title = "Remarked", WorkTypeId = Guid.Parse("9e4d2f50-0000-4000-8000-000000000001") }).Id;
            await Settled(credentials, id);

            // The page's task with a new text comment (Generic, no audio position), saved.
            var opened = await new TalraLio.Module.Tasks.Interceptors.GetTaskHandler(container).Handle(new BrowserRequest { Uri = new Uri("http://local.talralio.com/task/" + id) }, null);
            var page = Newtonsoft.Json.Linq.JObject.Parse(new System.IO.StreamReader(opened.Content).ReadToEnd());
            ((Newtonsoft.Json.Linq.JArray)page["comments"]).Add(Newtonsoft.Json.Linq.JObject.FromObject(new { id = Guid.NewGuid(), comment = "Check the date", action = 1, type = 1, position = -1, date = DateTime.UtcNow, userId = _f.Session.UserId }));
            var saved = await new TalraLio.Module.Tasks.Interceptors.PutTaskHandler(container).Handle(new BrowserRequest { Uri = new Uri("http://local.talralio.com/task/" + id), Body = page.ToString() }, null);
            Assert.Equal(HttpStatusCode.NoContent, saved.Code);
            var comment = Newtonsoft.Json.Linq.JObject.Parse(await ServerTask(credentials, id, json => json.Contains("Check the date")))["Comments"].Single();
            // On the server the comment's Type is Comment, CreatedBy names the session's user, and
            // CreatedAt is set.
            Assert.Equal("Comment", (string)comment["Type"]);
            Assert.Equal("Alex Author", (string)comment["CreatedBy"]["Name"]);
            Assert.NotNull(comment["CreatedAt"]);
            await Settled(credentials, id);

            // The typist's reply, through the REST API.
            using (var client = Authorised(await _f.Server.TokenFor("typist", "typist-pass")))
            {
                // The reply is a JSON Patch adding a comment under a new id in the Comments path,
                // sent with If-Match set to the task's current ETag, and it must answer 204.
                var etag = (await client.GetAsync(new Uri(_f.Server.BaseAddress, "/tasks/v1/tasks/" + id))).Headers.ETag;
                var patch = new HttpRequestMessage(new HttpMethod("PATCH"), new Uri(_f.Server.BaseAddress, "/tasks/v1/tasks/" + id))
                {
                    Content = new StringContent("[{\"op\":\"add\",\"path\":\"/Comments/" + Guid.NewGuid() + "\",\"value\":{\"Type\":\"Comment\",\"Message\":\"Date checked\"}}]",
                        System.Text.Encoding.UTF8, "application/json-patch+json")
                };
                patch.Headers.IfMatch.Add(etag);
                Assert.Equal(HttpStatusCode.NoContent, (await client.SendAsync(patch)).StatusCode);
            }
            await ServerTask(credentials, id, json => json.Contains("Date checked"));
            // Open must return the reply with the typist's display name and the Generic type, so
            // the server's Comment type maps to Generic in the client model.
            var reply = tasks.Open(id).Comments.Single(c => c.Comment == "Date checked");
            Assert.Equal("Terry Typist", reply.UserDisplayName);
            Assert.Equal(TalraLio.Client.API.Model.TaskCommentType.Generic, reply.Type);

            // The page deletes its comment, then the task is saved again: the deletion is not sent a second time.
            await Settled(credentials, id);
            page = Newtonsoft.Json.Linq.JObject.Parse(new System.IO.StreamReader((await new TalraLio.Module.Tasks.Interceptors.GetTaskHandler(container).Handle(new BrowserRequest { Uri = new Uri("http://local.talralio.com/task/" + id) }, null)).Content).ReadToEnd());
            // The page JSON is fetched again after Settled, and the comment is marked with action
            // 3 there. The next fetch after the deletion has settled gives a page without that
            // comment, and the retitle is saved from it.
            page["comments"].Single(c => (string)c["comment"] == "Check the date")["action"] = 3;
            await new TalraLio.Module.Tasks.Interceptors.PutTaskHandler(container).Handle(new BrowserRequest { Uri = new Uri("http://local.talralio.com/task/" + id), Body = page.ToString() }, null);
            await ServerTask(credentials, id, json => !json.Contains("Check the date"));
            await Settled(credentials, id);
            page = Newtonsoft.Json.Linq.JObject.Parse(new System.IO.StreamReader((await new TalraLio.Module.Tasks.Interceptors.GetTaskHandler(container).Handle(new BrowserRequest { Uri = new Uri("http://local.talralio.com/task/" + id) }, null)).Content).ReadToEnd());
            page["title"] = "Remarked, retitled";
            await new TalraLio.Module.Tasks.Interceptors.PutTaskHandler(container).Handle(new BrowserRequest { Uri = new Uri("http://local.talralio.com/task/" + id), Body = page.ToString() }, null);
            Assert.Contains("Remarked, retitled", await ServerTask(credentials, id, json => json.Contains("retitled")));
        }

        /// <summary>A link the task page adds (066 PutTaskHandler: an attachment marked as a link) is created on the files API and named
        /// in the task with its address, and shows among the page's attachments on the next open.</summary>
        [Fact]
        public async Task A_link_the_task_page_adds_reaches_the_server_and_shows_on_the_next_open()
        {
            var (result, credentials) = await LoggedOn();
            Assert.Equal(TalraLio.Core.Authentication.AuthenticationResult.Success, result);
            var tasks = _f.Session.GetService<TalraLio.Client.API.Services.Interfaces.ITaskService>();
            var container = TaskPageHandlers();
            var id = tasks.SynchronousCreate(TalraLio.NetCommon.TaskType.GeneralTask, new TalraLio.Client.API.Model.TaskParameters { Title = "Linked", WorkTypeId = Guid.Parse("9e4d2f50-0000-4000-8000-000000000001") }).Id;
            await Settled(credentials, id);
            var uri = new Uri("http://local.talralio.com/task/" + id);

            var page = Newtonsoft.Json.Linq.JObject.Parse(new System.IO.StreamReader((await new TalraLio.Module.Tasks.Interceptors.GetTaskHandler(container).Handle(new BrowserRequest { Uri = uri }, null)).Content).ReadToEnd());
            ((Newtonsoft.Json.Linq.JArray)page["attachments"]).Add(Newtonsoft.Json.Linq.JObject.FromObject(new { id = Guid.NewGuid(), name = "Minutes online", path = "https://intranet.example/minutes", isLink = true, operation = 1, ownerId = _f.Session.UserId }));
            Assert.Equal(HttpStatusCode.NoContent, (await new TalraLio.Module.Tasks.Interceptors.PutTaskHandler(container).Handle(new BrowserRequest { Uri = uri, Body = page.ToString() }, null)).Code);
            await ServerTask(credentials, id, json => json.Contains("Minutes online"));
            await Settled(credentials, id);

            // Open runs before the page is read again. The page must list exactly one attachment,
            // still a link, with the same address.
            tasks.Open(id);
            var reopened = Newtonsoft.Json.Linq.JObject.Parse(new System.IO.StreamReader((await new TalraLio.Module.Tasks.Interceptors.GetTaskHandler(container).Handle(new BrowserRequest { Uri = uri }, null)).Content).ReadToEnd());
            var link = reopened["attachments"].Single();
            Assert.True((bool)link["isLink"]);
            Assert.Equal("https://intranet.example/minutes", (string)link["path"]);
        }

        [Fact]
        public async Task A_task_split_as_the_task_page_does_is_split_and_its_parts_keep_whose_choice_their_workflow_was()
        {
            var (result, credentials) = await LoggedOn();
            Assert.Equal(TalraLio.Core.Authentication.AuthenticationResult.Success, result);
            var tasks = _f.Session.GetService<TalraLio.Client.API.Services.Interfaces.ITaskService>();
            var typing = Guid.Parse("8d3c1e40-0000-4000-8000-000000000001");
            var task = tasks.SynchronousCreate(TalraLio.NetCommon.TaskType.GeneralTask, new TalraLio.Client.API.Model.TaskParameters { Title = "Two letters", WorkflowId = typing });
            await Settled(credentials, task.Id);

            // As 066 PostTaskSplitHandler: the page's parts, split against the cached task's ETag.
            var part = new Func<string, bool, TalraLio.Services.Common.Model.TaskInfo>((title, chosen) => new TalraLio.Services.Common.Model.TaskInfo { Title = title, WorkflowId = typing, WorkflowSetByUser = chosen });
            // Split runs against the cached task's ETag. The original then ends in the Split
            // state. Each part, found by title in the server's list of up to 500 tasks, must keep
            // its flag and be on the workflow's first step.
            tasks.Split(task.Id, new TalraLio.Services.Common.Model.TaskSplitInfo
            {
                ClientTime = DateTimeOffset.UtcNow,
                Performance = new TalraLio.Services.Common.Model.Performance { Started = DateTime.UtcNow.AddMinutes(-1), Ended = DateTime.UtcNow },
                TaskInfos = new[] { part("Letter chosen", true), part("Letter routed", false) },
            }, tasks.GetById(task.Id).ETag);
            await Settled(credentials, task.Id);
            Assert.Equal(TalraLio.NetCommon.PelriRo.DictationState.Split, tasks.GetById(task.Id).Status.Id);

            using (var client = Authorised(credentials.AccessToken))
            {
                var listed = Newtonsoft.Json.Linq.JArray.Parse(await client.GetStringAsync(new Uri(_f.Server.BaseAddress, "/tasks/v1/tasks?limit=500")));
                // Part uses Single on the title, so each part's title must occur exactly once
                // among the listed tasks.
                Guid Part(string title) => Guid.Parse((string)listed.Single(t => (string)t["Title"] == title)["Id"]);
                foreach (var (title, chosen) in new[] { ("Letter chosen", true), ("Letter routed", false) })
                {
                    await Settled(credentials, Part(title));
                    Assert.Equal(chosen, tasks.GetById(Part(title)).WorkflowSetByUser);
                    // Each part is on its workflow's first step, so it opens.
                    Assert.Equal(Guid.Parse("8d3c1e40-0000-4000-8000-0000000000a1"), tasks.GetById(Part(title)).WorkflowStep);
                }
            }
        }

        [Fact]
        public async Task A_task_sent_for_typing_and_recalled_is_a_draft_again()
        {
            var (result, credentials) = await LoggedOn();
            Assert.Equal(TalraLio.Core.Authentication.AuthenticationResult.Success, result);
            var tasks = _f.Session.GetService<TalraLio.Client.API.Services.Interfaces.ITaskService>();
            var typing = Guid.Parse("8d3c1e40-0000-4000-8000-000000000001");
            var task = tasks.SynchronousCreate(TalraLio.NetCommon.TaskType.GeneralTask, new TalraLio.Client.API.Model.TaskParameters { Title = "Recalled", WorkflowId = typing });
            // SelectOption from the task's own step sends it. The server shows Held before Recall
            // is given a freshly retrieved copy.
            tasks.SelectOption(task.Id, typing, task.WorkflowStep, Guid.Parse("8d3c1e40-0000-4000-8000-0000000000b1"), task.ETag);
            Assert.Contains("\"State\":\"Held\"", await ServerTask(credentials, task.Id, json => json.Contains("\"Held\"")));

            tasks.Recall(tasks.Retrieve(task.Id));

            // The cache takes the recall at once; a push of the earlier send may still come in before the recall's own.
            for (var i = 0; i < 300 && tasks.GetById(task.Id).Status.Id != TalraLio.NetCommon.PelriRo.DictationState.Draft; i++) await Task.Delay(100);
            // 300 polls of 100 ms give about 30 s for Draft to settle in the cache before this
            // assert and the server check.
            Assert.Equal(TalraLio.NetCommon.PelriRo.DictationState.Draft, tasks.GetById(task.Id).Status.Id);
            Assert.Contains("\"State\":\"Draft\"", await ServerTask(credentials, task.Id, json => json.Contains("\"Draft\"")));
        }

        [Fact]
        public async Task A_sent_task_saved_again_keeps_its_workflow_step_and_opens()
        {
            var (result, credentials) = await LoggedOn();
            Assert.Equal(TalraLio.Core.Authentication.AuthenticationResult.Success, result);
            var tasks = _f.Session.GetService<TalraLio.Client.API.Services.Interfaces.ITaskService>();
            var typing = Guid.Parse("8d3c1e40-0000-4000-8000-000000000001");
            var task = tasks.SynchronousCreate(TalraLio.NetCommon.TaskType.GeneralTask, new TalraLio.Client.API.Model.TaskParameters { Title = "Sent then saved", WorkflowId = typing });
            tasks.SelectOption(task.Id, typing, task.WorkflowStep, Guid.Parse("8d3c1e40-0000-4000-8000-0000000000b1"), task.ETag);
            await ServerTask(credentials, task.Id, json => json.Contains("\"Held\""));
            await Settled(credentials, task.Id);

            // Saved again (each save names the task's workflow by its Id alone).
            var sent = tasks.GetById(task.Id);
            sent.Title = "Sent then saved, retitled";
            tasks.Update(sent);
            tasks.Commit(sent);
            await ServerTask(credentials, task.Id, json => json.Contains("retitled"));
            await Settled(credentials, task.Id);

            // Opened as the task list's open button opens it (029 OpenHelper, with 066's validator).
            var opened = new List<TalraLio.Client.Infrastructure.Events.OpenTaskEventArgs>();
            var events = new EventAggregator();
            events.GetEvent<TalraLio.Client.Infrastructure.Events.OpenTaskEvent>().Subscribe(opened.Add);
            var downloads = new Moq.Mock<TalraLio.Client.Common.Infrastructure.Helpers.IDownloadManager>();
            downloads.Setup(d => d.DownloadFiles(Moq.It.IsAny<IList<TalraLio.Client.API.Model.TaskFile>>())).Returns(Task.CompletedTask);
            // OpenHelper is given the fixture session, a fresh aggregator whose OpenTaskEvent the
            // test records, a TaskValidator, and mocks for errors, downloads and window state,
            // with DownloadFiles completing at once.
            var helper = new TalraLio.Client.Infrastructure.Helpers.ActionHelpers.OpenHelper(_f.Session, events,
                new Moq.Mock<TalraLio.Client.Common.Infrastructure.Interaction.Helpers.IErrorDispatcher>().Object,
                new TalraLio.Client.Infrastructure.Helpers.ITaskValidator[] { new TalraLio.Client.Infrastructure.Helpers.TaskValidator(_f.Session) },
                downloads.Object, new Moq.Mock<TalraLio.Client.Common.Infrastructure.Interfaces.ITaskWindowStateService>().Object);

            Assert.Null(helper.Action(tasks.GetById(task.Id)));
            // The opened task must be on the step the send moved it to, so saving again did not
            // reset its workflow step.
            Assert.Equal(Guid.Parse("8d3c1e40-0000-4000-8000-0000000000a2"), opened.Single().Task.WorkflowStep);
        }

        [Fact]
        public async Task The_search_pages_task_list_lists_the_users_tasks_a_sent_one_as_pending_a_search_by_state_or_client_finds_it_and_sorts_by_priority_and_task_id_are_in_order()
        {
            var (result, credentials) = await LoggedOn();
            Assert.Equal(TalraLio.Core.Authentication.AuthenticationResult.Success, result);
            var tasks = _f.Session.GetService<TalraLio.Client.API.Services.Interfaces.ITaskService>();
            var draft = tasks.SynchronousCreate(TalraLio.NetCommon.TaskType.GeneralTask, new TalraLio.Client.API.Model.TaskParameters { Title = "Searched draft" });
            // A dictation sent from the cache, as the recorder sends it.
            var sent = tasks.Create(TalraLio.NetCommon.TaskType.Dictation);
            sent.Status = new TalraLio.Client.API.Model.Status { Id = TalraLio.NetCommon.PelriRo.DictationState.Send };
            sent.CustomAttributes["profiling_parentname"] = "Ama Owusu";
            sent.CustomAttributes["profiling_childname"] = "M-3301";
            // The sent dictation has client and matter fields and a priority read by id from the
            // session. The draft keeps the default, so the two differ in state, priority and type.
            sent.Priority = _f.Session.GetService<TalraLio.Client.API.Services.Interfaces.IPriorityService>().GetById(Guid.Parse("7c2b0f30-0000-4000-8000-000000000002"));
            tasks.Update(sent);
            tasks.Commit(sent);
            await ServerTask(credentials, sent.Id, json => json.Contains("\"Held\""));

            // The page's GET /tasks (all but deleted ones), answered by 066's handler with the task module's registrations.
            var container = Handlers();
            container.RegisterType<TalraLio.Module.Tasks.Search.Rest.ISearchPredicateBuilder<TalraLio.Rest.Client.Tasks.Queries.FilteredTaskQueryParameters>, TalraLio.Module.Tasks.Search.Rest.TasksSearchPredicateBuilder>();
            // state!= with the deleted state id lists every task that is not deleted. Rows are
            // matched by id, and their status, priority and taskType are checked.
            var response = await new TalraLio.Module.Tasks.Interceptors.GetTasksHandler(container)
                .Handle(new BrowserRequest { Uri = new Uri("http://local.talralio.com/tasks?state!=" + TalraLio.NetCommon.PelriRo.DictationState.Deleted) }, null);

            Assert.Equal(HttpStatusCode.OK, response.Code);
            var listed = Newtonsoft.Json.Linq.JArray.Parse(new System.IO.StreamReader(response.Content).ReadToEnd());
            Newtonsoft.Json.Linq.JToken Listed(Guid id) => listed.Single(t => (Guid)t["id"] == id);
            Assert.Equal(TalraLio.NetCommon.PelriRo.DictationState.Draft, (Guid)Listed(draft.Id)["status"]["id"]);
            Assert.Equal(TalraLio.NetCommon.PelriRo.DictationState.Pending, (Guid)Listed(sent.Id)["status"]["id"]);
            Assert.Equal("Urgent", (string)Listed(sent.Id)["priority"]["displayName"]);
            // Its type is the client's dictation, which the page's Preview hands back to the task window (its recorder).
            Assert.Equal((int)TalraLio.NetCommon.TaskType.Dictation, (int)Listed(sent.Id)["taskType"]);

            // A search for pending tasks ("state eq 'active'") finds the sent one and leaves out the draft.
            var pending = await new TalraLio.Module.Tasks.Interceptors.GetTasksHandler(container)
                .Handle(new BrowserRequest { Uri = new Uri("http://local.talralio.com/tasks?state=" + TalraLio.NetCommon.PelriRo.DictationState.Pending) }, null);
            // Filtering on the pending state id finds the sent dictation and leaves out the draft.
            var ids = Newtonsoft.Json.Linq.JArray.Parse(new System.IO.StreamReader(pending.Content).ReadToEnd()).Select(t => (Guid)t["id"]).ToList();
            Assert.Contains(sent.Id, ids);
            Assert.DoesNotContain(draft.Id, ids);

            // A search by client finds the dictation with that client, and its row has its client and matter.
            var byClient = await new TalraLio.Module.Tasks.Interceptors.GetTasksHandler(container)
                .Handle(new BrowserRequest { Uri = new Uri("http://local.talralio.com/tasks?clientName=owusu&state!=" + TalraLio.NetCommon.PelriRo.DictationState.Deleted) }, null);
            var rows = Newtonsoft.Json.Linq.JArray.Parse(new System.IO.StreamReader(byClient.Content).ReadToEnd());
            Assert.Equal(new[] { sent.Id }, rows.Select(t => (Guid)t["id"]));
            Assert.Equal("Ama Owusu", (string)rows[0]["clientName"]);
            Assert.Equal("M-3301", (string)rows[0]["matterName"]);

            // Sorted by priority, highest first (its order, "priority.order desc"), the urgent dictation comes before the normal draft.
            var byPriority = await new TalraLio.Module.Tasks.Interceptors.GetTasksHandler(container)
                .Handle(new BrowserRequest { Uri = new Uri("http://local.talralio.com/tasks?orderBy=priority.displayName,desc&pageSize=500&state!=" + TalraLio.NetCommon.PelriRo.DictationState.Deleted) }, null);
            // pageSize=500 keeps both tasks on one page, and only the relative order of these two
            // is checked among all listed tasks.
            var sorted = Newtonsoft.Json.Linq.JArray.Parse(new System.IO.StreamReader(byPriority.Content).ReadToEnd()).Select(t => (Guid)t["id"]);
            Assert.Equal(new[] { sent.Id, draft.Id }, sorted.Where(id => id == sent.Id || id == draft.Id));

            // Sorted by task id ("refId asc"), ten tasks or more are in their numbers' order: 10 after 9, not after 1.
            for (var n = listed.Count; n < 10; n++) tasks.SynchronousCreate(TalraLio.NetCommon.TaskType.GeneralTask, new TalraLio.Client.API.Model.TaskParameters { Title = "Numbered " + n });
            var byId = await new TalraLio.Module.Tasks.Interceptors.GetTasksHandler(container)
                .Handle(new BrowserRequest { Uri = new Uri("http://local.talralio.com/tasks?orderBy=taskIdentifier,asc&pageSize=500&state!=" + TalraLio.NetCommon.PelriRo.DictationState.Deleted) }, null);
            var numbers = Newtonsoft.Json.Linq.JArray.Parse(new System.IO.StreamReader(byId.Content).ReadToEnd()).Select(t => (long)t["taskIdentifier"]).ToList();
            Assert.Equal(numbers.OrderBy(n => n), numbers);
        }

        /// <summary>The task page's profiling fields (066 GetProfilingSettingsHandler) are named by the Hub profiling columns' texts of the sync.</summary>
        [Fact]
        public async Task The_task_pages_profiling_fields_are_named_by_the_synced_profiling_columns()
        {
            Assert.Equal(TalraLio.Core.Authentication.AuthenticationResult.Success, (await LoggedOn()).Result);

            // Handlers' container is enough here, just the session and serializer. The client and
            // matter display names come from the synced profiling columns.
            var settings = await new TalraLio.Module.Tasks.Interceptors.GetProfilingSettingsHandler(Handlers())
                .Handle(new BrowserRequest { Uri = new Uri("http://local.talralio.com/assets/plugins/bhappl/profiling/settings") }, null);

            var page = Newtonsoft.Json.Linq.JObject.Parse(new System.IO.StreamReader(settings.Content).ReadToEnd());
            Assert.Equal("Client", (string)page["client"]["displayName"]);
            Assert.Equal("Matter", (string)page["matter"]["displayName"]);
        }

        /// <summary>The task page's new task (066 PostTaskHandler: for another author, the workflow chosen by the user), opened again (GetTaskHandler) once the server's push of it is in the cache.</summary>
        [Fact]
        public async Task A_task_the_task_page_creates_for_another_author_opens_again_with_its_chosen_workflow_title_rule_and_submitter()
        {
            var (result, credentials) = await LoggedOn();
            Assert.Equal(TalraLio.Core.Authentication.AuthenticationResult.Success, result);
            var container = TaskPageHandlers();

            // The body asks for a task on behalf of another user with workflowSetByUser true, and
            // the handler must answer 201 with the new id. After Settled, the page read again must
            // keep workflowSetByUser, mark the title as generated, name the other user as
            // requester and the session user as submitter.
            var created = await new TalraLio.Module.Tasks.Interceptors.PostTaskHandler(container).Handle(new BrowserRequest
            {
                Uri = new Uri("http://local.talralio.com/tasks"),
                Body = "{\"taskType\":1,\"title\":\"Chosen workflow\",\"workflowId\":\"8d3c1e40-0000-4000-8000-000000000001\",\"workflowSetByUser\":true," +
                       "\"createOnBehalfOf\":\"0b7e5a52-33f4-4d8e-9a0c-6c1f2d3e4a02\",\"creationDate\":\"2024-05-01T09:00:00+01:00\"}"
            }, null);
            Assert.Equal(HttpStatusCode.Created, created.Code);
            var id = (Guid)Newtonsoft.Json.Linq.JObject.Parse(new System.IO.StreamReader(created.Content).ReadToEnd())["id"];
            await Settled(credentials, id);

            var opened = await new TalraLio.Module.Tasks.Interceptors.GetTaskHandler(container).Handle(new BrowserRequest { Uri = new Uri("http://local.talralio.com/task/" + id) }, null);
            var page = Newtonsoft.Json.Linq.JObject.Parse(new System.IO.StreamReader(opened.Content).ReadToEnd());
            Assert.True((bool)page["workflowSetByUser"]);
            Assert.True((bool)page["autoGeneratedTitle"]);
            Assert.Equal("Terry Typist", (string)page["requestedByUser"]["displayName"]);
            Assert.Equal("Alex Author", (string)page["submittedByUser"]["displayName"]);
        }

        /// <summary>The healthcare page's appointment (068: its encounter mapped with the server's FHIR data mappings into the initial form
        /// object) fills the task page's new dictation (066 PostTaskHandler), which the server creates with the encounter and the patient.</summary>
        [Fact]
        public async Task A_dictation_the_task_page_creates_after_the_healthcare_pages_appointment_carries_its_encounter_and_patient()
        {
            var (result, credentials) = await LoggedOn();
            Assert.Equal(TalraLio.Core.Authentication.AuthenticationResult.Success, result);
            var initialObject = new TalraLio.Client.Forms.DataProviders.InitialFormObjectDataProvider();
            var healthcare = new TalraLio.Client.Module.Healthcare.ViewModel.HealthcareWindowViewModel(_f.Session, new EventAggregator(),
                new Moq.Mock<IEnvironmentSettings>().Object, new Moq.Mock<Talralio.Client.Module.Healthcare.Helpers.IHealthcareAmbientHandler>().Object,
                new Talralio.Client.Module.Healthcare.Helpers.HealthcareFhirPropertiesBuilder(_f.Session), initialObject,
                new Moq.Mock<TalraLio.Client.API.Comms.IClientCredentialsProvider>().Object, null);
            // The page's call, handed to the view model as the healthcare window hands it.
            var page = new Talralio.Client.Module.Healthcare.ScriptedMessageHandler(new Talralio.Client.Module.Healthcare.AppConfigBridge());
            // SendAppointmentRequested is wired to PopulateFormInitialObject, so
            // SendAppointmentInfo fills initialObject with the encounter. Registering that same
            // provider below lets PostTaskHandler fill the new dictation from it.
            page.SendAppointmentRequested += e => healthcare.PopulateFormInitialObject(e.Encounter);
            Assert.Contains("\"IsSuccessful\":true", await page.SendAppointmentInfo("{\"EncounterId\":\"E-17\",\"PatientName\":\"Jane Doe\",\"PatientId\":\"P-7\"}"));
            var container = TaskPageHandlers();
            container.RegisterInstance<TalraLio.Client.Forms.DataProviders.Interfaces.IInitialFormObjectDataProvider>(initialObject);

            var created = await new TalraLio.Module.Tasks.Interceptors.PostTaskHandler(container).Handle(new BrowserRequest
            {
                Uri = new Uri("http://local.talralio.com/tasks"),
                Body = "{\"taskType\":1,\"title\":\"Clinic letter\",\"formInstanceId\":\"" + TalraLio.NetCommon.Forms.Profiling.InstanceId + "\"}"
            }, null);

            Assert.Equal(HttpStatusCode.Created, created.Code);
            var id = (Guid)Newtonsoft.Json.Linq.JObject.Parse(new System.IO.StreamReader(created.Content).ReadToEnd())["id"];
            // A predicate that is always true returns the first successful read. DataFields are
            // mapped by name, and the encounter id and the patient name, as Profiling.Client, must
            // be among them.
            var fields = Newtonsoft.Json.Linq.JObject.Parse(await ServerTask(credentials, id, json => true))["DataFields"].ToDictionary(f => (string)f["FieldName"], f => (string)f["FieldValue"]);
            Assert.Equal("E-17", fields["field_encounterid"]);
            Assert.Equal("Jane Doe", fields["Profiling.Client"]);
        }

        /// <summary>The task page's favourite work types (066's handlers): a voice work type it marks is listed among the user's voice favourites.</summary>
        [Fact]
        public async Task A_work_type_the_task_page_marks_as_a_favourite_is_listed_among_the_users_favourites()
        {
            Assert.Equal(TalraLio.Core.Authentication.AuthenticationResult.Success, (await LoggedOn()).Result);
            var container = Handlers();
            var favourites = new Uri($"http://local.talralio.com/users/{_f.Session.UserId}/favourites/worktypes");

            // A PUT on the favourites path with a work type id marks it and answers 204. The GET
            // with usage=1 must then list that work type alone.
            var marked = await new TalraLio.Module.Tasks.Interceptors.PutFavouriteWorkTypeHandler(container)
                .Handle(new BrowserRequest { Uri = new Uri(favourites + "/9e4d2f50-0000-4000-8000-000000000002") }, null);
            var listed = await new TalraLio.Module.Tasks.Interceptors.GetFavouriteWorkTypesHandler(container)
                .Handle(new BrowserRequest { Uri = new Uri(favourites + "?usage=1&page=1&pageSize=10") }, null);

            Assert.Equal(HttpStatusCode.NoContent, marked.Code);
            var names = Listed(listed, "name");
            Assert.Equal(new[] { "Memo" }, names);
        }

        /// <summary>The task page's user picker (066 GetUsersHandler): a search by name finds the user.</summary>
        [Fact]
        public async Task The_task_pages_user_search_finds_the_user_by_name()
        {
            Assert.Equal(TalraLio.Core.Authentication.AuthenticationResult.Success, (await LoggedOn()).Result);
            var container = TaskPageHandlers();

            // A lower-case part of a name must find exactly one user.
            var found = await new TalraLio.Module.Tasks.Interceptors.GetUsersHandler(container)
                .Handle(new BrowserRequest { Uri = new Uri("http://local.talralio.com/users?searchTerm=terry&page=1&pageSize=10") }, null);

            Assert.Equal(HttpStatusCode.OK, found.Code);
            var names = Listed(found, "displayName");
            Assert.Equal(new[] { "Terry Typist" }, names);
        }

        /// <summary>The task page's work type search (066 GetWorkTypesHandler, its "name ct" filter): part of a name finds that work type alone.</summary>
        [Fact]
        public async Task The_task_pages_work_type_search_finds_the_work_type_by_part_of_its_name()
        {
            Assert.Equal(TalraLio.Core.Authentication.AuthenticationResult.Success, (await LoggedOn()).Result);
            var container = Handlers();

            // The term is three letters from inside a name, so the filter matches anywhere in the
            // name, and it must give exactly one work type.
            var found = await new TalraLio.Module.Tasks.Interceptors.GetWorkTypesHandler(container)
                .Handle(new BrowserRequest { Uri = new Uri("http://local.talralio.com/worktypes?searchTerm=ett&page=1&pageSize=10") }, null);

            Assert.Equal(HttpStatusCode.OK, found.Code);
            var names = Listed(found, "name");
            Assert.Equal(new[] { "Letter" }, names);
        }

        /// <summary>The task page's sign-in (066 AuthenticateHandler) gives the signed-in user's role, which the session reads from the token's role claims.</summary>
        [Fact]
        public async Task The_task_pages_sign_in_gives_the_author_the_author_role()
        {
            Assert.Equal(TalraLio.Core.Authentication.AuthenticationResult.Success, (await LoggedOn()).Result);

            // AuthenticateHandler needs only the session and serializer. Its role field is
            // compared as an int with UserRole.Author.
            var signedIn = await new TalraLio.Module.Tasks.Interceptors.AuthenticateHandler(Handlers())
                .Handle(new BrowserRequest { Uri = new Uri("http://local.talralio.com/account/authenticate") }, null);

            var user = Newtonsoft.Json.Linq.JObject.Parse(new System.IO.StreamReader(signedIn.Content).ReadToEnd());
            Assert.Equal((int)TalraLio.NetCommon.UserRole.Author, (int)user["role"]);
        }

        /// <summary>The task page's merge (066 PostTaskMergeHandler): the merged task's attachment goes to the task it is merged into, and the merged task is closed as merged.</summary>
        [Fact]
        public async Task A_task_the_task_page_merges_into_another_gives_it_its_attachment_and_is_closed_as_merged()
        {
            var (result, credentials) = await LoggedOn();
            Assert.Equal(TalraLio.Core.Authentication.AuthenticationResult.Success, result);
            var tasks = _f.Session.GetService<TalraLio.Client.API.Services.Interfaces.ITaskService>();
            // SavedAttachment gives a task with one file on the server. After both tasks settle,
            // the merge body names that file and the target task with its current state id. The
            // handler must answer 204, the target's server JSON must contain the file id, and the
            // merged task must be in state Merged.
            var (reply, _, stored) = await SavedAttachment(credentials, "Reply with minutes");
            var fileId = (string)stored["Files"].Single()["Id"];
            await Settled(credentials, reply);
            var original = tasks.SynchronousCreate(TalraLio.NetCommon.TaskType.GeneralTask, new TalraLio.Client.API.Model.TaskParameters { Title = "Original" });
            await Settled(credentials, original.Id);

            var merged = await new TalraLio.Module.Tasks.Interceptors.PostTaskMergeHandler(TaskPageHandlers()).Handle(new BrowserRequest
            {
                Uri = new Uri($"http://local.talralio.com/tasks/{reply}/merge"),
                Body = "{\"attachmentIds\":[\"" + fileId + "\"],\"targetTasks\":[{\"taskId\":\"" + original.Id + "\",\"taskStateId\":\"" + original.Status.Id + "\"}]}"
            }, null);

            Assert.Equal(HttpStatusCode.NoContent, merged.Code);
            Assert.Contains(fileId, await ServerTask(credentials, original.Id, json => true));
            Assert.Contains("\"State\":\"Merged\"", await ServerTask(credentials, reply, json => true));
        }

        /// <summary>The task page's transcription (066 GetTranscriptionHandler): the transcript the typist put on the task is served to the page as HTML once the task is opened.</summary>
        [Fact]
        public async Task The_typists_transcript_is_served_to_the_task_page()
        {
            var (result, credentials) = await LoggedOn();
            Assert.Equal(TalraLio.Core.Authentication.AuthenticationResult.Success, result);
            var tasks = _f.Session.GetService<TalraLio.Client.API.Services.Interfaces.ITaskService>();
            var id = tasks.SynchronousCreate(TalraLio.NetCommon.TaskType.GeneralTask, new TalraLio.Client.API.Model.TaskParameters { Title = "Transcribed", WorkTypeId = Guid.Parse("9e4d2f50-0000-4000-8000-000000000001") }).Id;
            await Settled(credentials, id);

            // The typist's transcript: a file on the files API, the task's transcription text file.
            using (var client = Authorised(await _f.Server.TokenFor("typist", "typist-pass")))
            {
                // The transcript is uploaded to the files API as multipart, with metadata naming
                // the task as owner and RTF content. The returned Id and Created go into a JSON
                // Patch that adds a Transcription with that TextFile at version 1.
                var upload = new MultipartFormDataContent
                {
                    { new StringContent("{\"Owner\":{\"Id\":\"" + id + "\"}}"), "metadata" },
                    { new ByteArrayContent(System.Text.Encoding.ASCII.GetBytes("{\\rtf1\\ansi Dear Dr Khan, thank you.\\par}")), "content", "transcript.rtf" }
                };
                var file = Newtonsoft.Json.Linq.JObject.Parse(await (await client.PostAsync(new Uri(_f.Server.BaseAddress, "/files/v1/files/content"), upload)).Content.ReadAsStringAsync());
                var etag = (await client.GetAsync(new Uri(_f.Server.BaseAddress, "/tasks/v1/tasks/" + id))).Headers.ETag;
                var patch = new HttpRequestMessage(new HttpMethod("PATCH"), new Uri(_f.Server.BaseAddress, "/tasks/v1/tasks/" + id))
                {
                    Content = new StringContent("[{\"op\":\"add\",\"path\":\"/Transcription\",\"value\":{\"TextFile\":{\"Id\":\"" + file["Id"] + "\",\"Name\":\"transcript.rtf\",\"Version\":1," +
                        "\"Owner\":{\"Id\":\"" + id + "\"},\"CreatedAt\":\"" + file["Created"] + "\"}}}]", System.Text.Encoding.UTF8, "application/json-patch+json")
                };
                patch.Headers.IfMatch.Add(etag);
                Assert.Equal(HttpStatusCode.NoContent, (await client.SendAsync(patch)).StatusCode);
            }
            await Settled(credentials, id);
            // Open runs before the handler is called, so the cached task carries the transcription
            // file. The registrations that follow give the handler a file accessor, a download
            // manager, task and transcription providers, and the document converter.
            tasks.Open(id);

            var container = TaskPageHandlers();
            container.RegisterType<TalraLio.Client.API.Common.Wrappers.IFileAccessor, TalraLio.Client.API.Common.Wrappers.FileAccessor>();
            container.RegisterType<TalraLio.Client.Common.Infrastructure.Helpers.IDownloadManager, TalraLio.Client.Common.Infrastructure.Helpers.DownloadManager>();
            container.RegisterType<TalraLio.Module.Tasks.Providers.ITaskProvider, TalraLio.Module.Tasks.Providers.TaskProvider>();
            container.RegisterType<TalraLio.Module.Tasks.Providers.ITranscriptionProvider, TalraLio.Module.Tasks.Providers.TranscriptionProvider>();
            container.RegisterType<TalraLio.Module.Tasks.Converters.ITranscriptionDocumentConverter, TalraLio.Module.Tasks.Converters.TranscriptionDocumentConverter>();
            var served = await new TalraLio.Module.Tasks.Interceptors.GetTranscriptionHandler(container)
                .Handle(new BrowserRequest { Uri = new Uri($"http://local.talralio.com/tasks/{id}/transcription/file") }, null);

            // The served content must contain the RTF's text, so the uploaded file was converted
            // into what the page shows.
            Assert.Contains("Dear Dr Khan, thank you.", new System.IO.StreamReader(served.Content).ReadToEnd());

            // The page saves its edit of the transcript (PutTranscriptionHandler, then the task: PutTaskHandler), and the next open serves it.
            container.RegisterType<TalraLio.Module.Tasks.Writers.ITranscriptionFileWriter, TalraLio.Module.Tasks.Writers.TranscriptionFileWriter>();
            // With the file writer registered, PutTranscriptionHandler saves the edited HTML and
            // PutTaskHandler then saves the task. The server must show version 2 of the text file,
            // and after Settled and Open the next serve contains the edit.
            var uri = new Uri("http://local.talralio.com/task/" + id);
            var page = Newtonsoft.Json.Linq.JObject.Parse(new System.IO.StreamReader((await new TalraLio.Module.Tasks.Interceptors.GetTaskHandler(container).Handle(new BrowserRequest { Uri = uri }, null)).Content).ReadToEnd());
            await new TalraLio.Module.Tasks.Interceptors.PutTranscriptionHandler(container).Handle(new BrowserRequest { Uri = new Uri($"http://local.talralio.com/tasks/{id}/transcription/file"),
                Body = new Newtonsoft.Json.Linq.JObject { ["task"] = page, ["transcription"] = "<p>Dear Dr Khan, revised.</p>" }.ToString() }, null);
            Assert.Equal(HttpStatusCode.NoContent, (await new TalraLio.Module.Tasks.Interceptors.PutTaskHandler(container).Handle(new BrowserRequest { Uri = uri, Body = page.ToString() }, null)).Code);
            Assert.Contains("\"Version\":2", await ServerTask(credentials, id, json => json.Contains("\"Version\":2")));
            await Settled(credentials, id);
            tasks.Open(id);
            served = await new TalraLio.Module.Tasks.Interceptors.GetTranscriptionHandler(container)
                .Handle(new BrowserRequest { Uri = new Uri($"http://local.talralio.com/tasks/{id}/transcription/file") }, null);
            Assert.Contains("Dear Dr Khan, revised.", new System.IO.StreamReader(served.Content).ReadToEnd());
        }

        /// <summary>The transcript a new task takes from an ambient session (066 PendingTranscriptionHandler, TranscriptionHelper) is the task's transcription, sent as its text file.</summary>
        [Fact]
        public async Task The_ambient_transcript_a_new_task_takes_is_sent_as_its_transcription()
        {
            var (result, credentials) = await LoggedOn();
            Assert.Equal(TalraLio.Core.Authentication.AuthenticationResult.Success, result);
            var tasks = _f.Session.GetService<TalraLio.Client.API.Services.Interfaces.ITaskService>();
            var id = tasks.SynchronousCreate(TalraLio.NetCommon.TaskType.GeneralTask, new TalraLio.Client.API.Model.TaskParameters { Title = "Consultation" }).Id;
            await Settled(credentials, id);

            // As PostTaskHandler and PutTaskHandler do with the transcript waiting for the new task.
            var converter = new TalraLio.Module.Tasks.Converters.TranscriptionDocumentConverter();
            // The pending handler gets the HTML with Set, applies it to the cached task with
            // Handle and is cleared before Update and Commit. The predicate waits until
            // Transcription.TextFile is a JSON object, not null or missing.
            var pending = new TalraLio.Module.Tasks.Helpers.PendingTranscriptionHandler(new TalraLio.Module.Tasks.Helpers.TranscriptionHelper(_f.Session, converter));
            pending.Set("<p>Plan: rest and fluids</p>");
            var task = tasks.GetById(id);
            await pending.Handle(task);
            pending.Clear();
            tasks.Update(task);
            tasks.Commit(task);

            var stored = Newtonsoft.Json.Linq.JObject.Parse(await ServerTask(credentials, id, json => Newtonsoft.Json.Linq.JObject.Parse(json)["Transcription"]?["TextFile"]?.Type == Newtonsoft.Json.Linq.JTokenType.Object));
            Assert.NotNull(stored["Transcription"]?["TextFile"]?["Id"]);
        }

        /// <summary>The task page's work type (066 GetWorkTypeHandler) names its form and the form's current instance, which a new task of it is created with.</summary>
        [Fact]
        public async Task The_task_pages_work_type_names_its_forms_current_instance()
        {
            Assert.Equal(TalraLio.Core.Authentication.AuthenticationResult.Success, (await LoggedOn()).Result);

            var read = await new TalraLio.Module.Tasks.Interceptors.GetWorkTypeHandler(Handlers())
                .Handle(new BrowserRequest { Uri = new Uri("http://local.talralio.com/worktypes/9e4d2f50-0000-4000-8000-000000000001") }, null);

            var workType = Newtonsoft.Json.Linq.JObject.Parse(new System.IO.StreamReader(read.Content).ReadToEnd());
            // The work type's formId and currentFormInstanceId must equal the profiling form's id
            // and instance id.
            Assert.Equal(TalraLio.NetCommon.Forms.Profiling.Id, (Guid)workType["formId"]);
            Assert.Equal(TalraLio.NetCommon.Forms.Profiling.InstanceId, (Guid?)workType["currentFormInstanceId"]);
        }

        [Fact]
        public async Task Two_tasks_are_created_through_the_session_while_the_folder_service_has_a_subscriber()
        {
            Assert.Equal(TalraLio.Core.Authentication.AuthenticationResult.Success, (await LoggedOn()).Result);
            var tasks = _f.Session.GetService<TalraLio.Client.API.Services.Interfaces.ITaskService>();
            var folders = _f.Session.GetService<TalraLio.Client.API.Services.Interfaces.IFolderService>();
            // As the task list's folders do after login: the folder service then works out the folders of each task added.
            TalraLio.Client.API.Services.Interfaces.TasksAddedToFoldersHandler listener = (s, folderTasks, updateId) => { };
            // The empty handler only makes the folder service have a subscriber. Each create runs
            // on the thread pool under a 30 s timeout, so a stall fails as a TimeoutException
            // instead of hanging the run.
            folders.TasksAddedToFolders += listener;
            try
            {
                // Each create saves while the server's push of the one before may be handed to the folder service.
                var first = await Task.Run(() => tasks.SynchronousCreate(TalraLio.NetCommon.TaskType.GeneralTask, new TalraLio.Client.API.Model.TaskParameters { Title = "First" })).TimeoutAfter(TimeSpan.FromSeconds(30));
                var second = await Task.Run(() => tasks.SynchronousCreate(TalraLio.NetCommon.TaskType.GeneralTask, new TalraLio.Client.API.Model.TaskParameters { Title = "Second" })).TimeoutAfter(TimeSpan.FromSeconds(30));
                Assert.Equal("Second", tasks.GetById(second.Id)?.Title);
                Assert.Equal("First", tasks.GetById(first.Id)?.Title);
            }
            finally
            {
                // Detached in finally because the session and its folder service outlive the test.
                folders.TasksAddedToFolders -= listener;
            }
        }

        [Fact]
        public async Task The_task_lists_new_task_notifications_start_once_the_servers_push_has_come_in()
        {
            Assert.Equal(TalraLio.Core.Authentication.AuthenticationResult.Success, (await LoggedOn()).Result);
            // The task list's bundle scheduler (041), made as its module makes it: it holds the new task notifications
            // until the recorder is initialised and a sync push has been applied to the cache, then starts its timer.
            var timer = new BundleTimer();
            var events = new EventAggregator();
            // Background maps to PublisherThread, so the scheduler's subscriptions run on the
            // publishing thread and the recorder event published below is handled before Publish
            // returns.
            var threads = Moq.Mock.Of<TalraLio.Client.Common.Infrastructure.Helpers.IThreadOptionProvider>(t => t.Background == ThreadOption.PublisherThread);
            var scheduler = new TalraLio.Client.Module.TaskList.Helpers.Notifications.BundleScheduler(_f.Session, timer, events, threads);
            scheduler.ScheduleAction(_ => { });
            events.GetEvent<TalraLio.Client.Common.Infrastructure.Events.RecorderInitializedEvent>().Publish(new TalraLio.Client.Common.Infrastructure.Events.RecorderInitializedEventArgs());

            var tasks = _f.Session.GetService<TalraLio.Client.API.Services.Interfaces.ITaskService>();
            await Task.Run(() => tasks.SynchronousCreate(TalraLio.NetCommon.TaskType.GeneralTask, new TalraLio.Client.API.Model.TaskParameters { Title = "Notified" })).TimeoutAfter(TimeSpan.FromSeconds(30));

            // BundleTimer completes Started with the first due time passed to Change that is not
            // Infinite. 5000 means the scheduler started its timer with a 5 s due time after the
            // push came in.
            Assert.Equal(5000, await timer.Started.Task.TimeoutAfter(TimeSpan.FromSeconds(30)));
        }

        /// <summary>
        /// An upload the server refuses (409: a step option not of the task's step) leaves the task failed in the cache,
        /// with its error, as the task grid's Show Error Details reads it; its Retry (or Retry all failed) sends it again, its Discard (the
        /// grid's Retrieve) takes the server's copy back.
        /// </summary>
        [Fact]
        public async Task An_upload_the_server_refuses_leaves_the_task_failed_for_its_retry_or_discard()
        {
            var (result, credentials) = await LoggedOn();
            Assert.Equal(TalraLio.Core.Authentication.AuthenticationResult.Success, result);
            var tasks = _f.Session.GetService<TalraLio.Client.API.Services.Interfaces.ITaskService>();
            var created = tasks.SynchronousCreate(TalraLio.NetCommon.TaskType.GeneralTask, new TalraLio.Client.API.Model.TaskParameters { Title = "Refused" });
            await ServerTask(credentials, created.Id, json => json.Contains("Refused"));
            await Settled(credentials, created.Id);

            var task = tasks.GetById(created.Id);
            // The status id the server gave is kept so the discard can be checked against it. A
            // fresh random status is then committed, and the loop waits up to about 30 s for
            // Failed.
            var serverState = task.Status.Id;
            task.Status = new TalraLio.Client.API.Model.Status { Id = Guid.NewGuid() };
            tasks.Update(task);
            tasks.Commit(task);
            for (var i = 0; i < 300 && !tasks.GetById(created.Id).Failed; i++) await Task.Delay(100);
            Assert.Contains("(Conflict)", tasks.GetById(created.Id).FailureMessage);

            // Retry clears Failed at once, then the upload is refused again with the same status.
            // RetryAllFailed does the same for every failed task. Retrieve finally replaces the
            // cached task with the server's copy, which is not failed and has the original status.
            tasks.Retry(created.Id);
            Assert.False(tasks.GetById(created.Id).Failed);
            for (var i = 0; i < 300 && !tasks.GetById(created.Id).Failed; i++) await Task.Delay(100);
            Assert.True(tasks.GetById(created.Id).Failed);
            // The grid's retry of all failed tasks takes it too.
            tasks.RetryAllFailed();
            Assert.False(tasks.GetById(created.Id).Failed);
            for (var i = 0; i < 300 && !tasks.GetById(created.Id).Failed; i++) await Task.Delay(100);
            Assert.True(tasks.GetById(created.Id).Failed);

            tasks.Retrieve(created.Id);
            var discarded = tasks.GetById(created.Id);
            Assert.False(discarded.Failed);
            Assert.Equal(serverState, discarded.Status.Id);
        }

        /// <summary>
        /// An edit committed while its upload cannot run (the program logged off) is sent after the next start: the
        /// new start's replication takes up the committed tasks waiting in the local cache. So is a deletion.
        /// </summary>
        [Fact]
        public async Task A_task_committed_while_logged_off_is_sent_after_the_next_start()
        {
            var (_, credentials) = await LoggedOn();
            // A second session over the same cache, logged on with the shared credentials. Both
            // tasks are settled before LogOff, so their creation is already on the server.
            var first = _f.Start();
            Assert.Equal(TalraLio.Core.Authentication.AuthenticationResult.Success, first.Logon(credentials, 2057));
            var tasks = first.GetService<TalraLio.Client.API.Services.Interfaces.ITaskService>();
            var created = tasks.SynchronousCreate(TalraLio.NetCommon.TaskType.GeneralTask, new TalraLio.Client.API.Model.TaskParameters { Title = "Before the restart" });
            var deleted = tasks.SynchronousCreate(TalraLio.NetCommon.TaskType.GeneralTask, new TalraLio.Client.API.Model.TaskParameters { Title = "Deleted before the restart" });
            await Settled(credentials, created.Id);
            await Settled(credentials, deleted.Id);

            first.LogOff();
            // The replication's worker sees the pause at the end of its current wait for a job (half a second).
            await Task.Delay(1000);
            // After LogOff the edit and the deletion are committed to the cache only. The next
            // Start's logon must send both, which ServerTask shows once the new title and the
            // Deleted state arrive.
            var task = tasks.GetById(created.Id);
            task.Title = "Edited before the restart";
            tasks.Update(task);
            tasks.Commit(task);
            tasks.Commit(tasks.Delete(deleted.Id));

            var second = _f.Start();
            Assert.Equal(TalraLio.Core.Authentication.AuthenticationResult.Success, second.Logon(credentials, 2057));
            Assert.Contains("Edited before the restart", await ServerTask(credentials, created.Id, json => json.Contains("Edited")));
            Assert.Contains("\"State\":\"Deleted\"", await ServerTask(credentials, deleted.Id, json => json.Contains("\"Deleted\"")));
            second.LogOff();
        }

        /// <summary>
        /// A start with the identity provider away logs the remembered user on from the local cache (the login's
        /// CredentialsManager gives the last user's name, the cache their tokens), also when that name has capitals, as the
        /// provider's principal may give it (DOMAIN\JSmith: JSmith).
        /// </summary>
        [Fact]
        public async Task The_remembered_user_starts_offline_from_the_cache_whatever_the_case_of_their_name()
        {
            var (_, credentials) = await LoggedOn();
            var login = MakeLogin();
            var factory = new CredentialsFactory(new TokenManagerFactory(new TokenRefreshHandler(login.Manager, login.Client, login.Protector)), login.Protector);
            var tokens = credentials.TokenManager.Tokens;
            // Credentials for the name written with a capital, given the shared login's tokens.
            // The online logon with them must succeed before the offline start is tried.
            var named = factory.Create("Author", null);
            named.TokenManager.Update(new TokenContainer { IdentityToken = tokens.IdentityToken, AccessToken = tokens.AccessToken, RefreshToken = tokens.RefreshToken, ExpiryDate = tokens.ExpiryDate });
            var online = _f.Start();
            Assert.Equal(TalraLio.Core.Authentication.AuthenticationResult.Success, online.Logon(named, 2057));
            online.LogOff();

            var offline = _f.Start();
            // Fresh credentials for the same name with no refresh token. Logon must still succeed,
            // and the session's state must be Offline.
            Assert.Equal(TalraLio.Core.Authentication.AuthenticationResult.Success, offline.Logon(factory.Create("Author", null), 2057));
            Assert.Equal(TalraLio.Client.API.Comms.Session.States.State.Offline, offline.SessionInfo.State);
            offline.LogOff();
        }

        /// <summary>
        /// The housekeeping a logon starts (its first pass at once: here the next start's) deletes a file marked for deletion (as
        /// the task page's email delivery marks the message it opened) and keeps the 20 latest of a client's typed matters
        /// (as 066's most recently used writer saves them: the latest with the lowest order).
        /// </summary>
        [Fact]
        public async Task The_next_starts_housekeeping_deletes_a_file_marked_for_deletion_and_keeps_the_latest_typed_matters()
        {
            var (_, credentials) = await LoggedOn();
            var email = _f.Session.GetService<TalraLio.Client.API.Services.Interfaces.IEmailFileService>();
            // CreateEmailFile writes a file for the user name and MarkFileForDeletion marks it.
            // SetValues stores 21 local free-text matters under a client name made unique per run,
            // with orders 1 to 21.
            var path = email.CreateEmailFile(_f.Session.SessionInfo.UserInfo.UserName, "<html>Typed letter</html>").FilePath;
            email.MarkFileForDeletion(path);
            var values = _f.Session.GetService<TalraLio.Client.API.Services.Interfaces.IDataValueService>();
            var client = "Initech " + Guid.NewGuid().ToString("N");
            values.SetValues(Enumerable.Range(1, 21).Select(i => new TalraLio.Client.API.Model.DataValue
            {
                Id = "Matter " + i, Value = "Matter " + i, ParentId = client, Local = true, Order = i,
                SourceId = TalraLio.NetCommon.Forms.Profiling.Sources.FreeTextChildId, IdType = TalraLio.Client.API.Model.DataValue.DataValueIdType.String
            }).ToList());
            IEnumerable<string> Matters() => values.GetValues(TalraLio.NetCommon.Forms.Profiling.Sources.FreeTextChildId).Where(v => v.ParentId == client).OrderBy(v => v.Order).Select(v => v.Value);

            var next = _f.Start();
            Assert.Equal(TalraLio.Core.Authentication.AuthenticationResult.Success, next.Logon(credentials, 2057));
            // Up to 100 polls of 100 ms, about 10 s, until the file is gone and at most 20 matters
            // remain. The ones kept must be orders 1 to 20, so the matter with order 21 is
            // dropped.
            for (var i = 0; i < 100 && (System.IO.File.Exists(path) || Matters().Count() > 20); i++) await Task.Delay(100);
            next.LogOff();
            Assert.False(System.IO.File.Exists(path));
            Assert.Equal(Enumerable.Range(1, 20).Select(i => "Matter " + i), Matters());
        }

        /// <summary>A form template the task page saves (066 PostFormTemplateHandler) is found for its form, author and work type
        /// (GetFormTemplatesHandler) and read back with its values (GetFormTemplateHandler).</summary>
        [Fact]
        public async Task A_form_template_the_task_page_saves_is_found_for_its_form_author_and_work_type_and_read_back()
        {
            Assert.Equal(TalraLio.Core.Authentication.AuthenticationResult.Success, (await LoggedOn()).Result);
            var container = TaskPageHandlers();
            // The template search builder is added on top of the task page registrations for
            // GetFormTemplatesHandler.
            container.RegisterType<TalraLio.Module.Tasks.Search.IFormTemplateSearchPredicateBuilder<TalraLio.Rest.Client.Tasks.Queries.FilteredQueryParameters>, TalraLio.Module.Tasks.Search.FormTemplateSearchPredicateBuilder>();
            var (form, memo, author) = (TalraLio.NetCommon.Forms.Profiling.Id, Guid.Parse("9e4d2f50-0000-4000-8000-000000000002"), _f.Session.UserId);

            // Posts a template with the profiling form and its instance, the session user as
            // author, a work type and one attribute. Its id from the response is used to read it
            // back, and the search by form, author and work type must list only this template's
            // name.
            var saved = await new TalraLio.Module.Tasks.Interceptors.PostFormTemplateHandler(container).Handle(new BrowserRequest
            {
                Uri = new Uri("http://local.talralio.com/formtemplates"),
                Body = Newtonsoft.Json.JsonConvert.SerializeObject(new { name = "Acme memos", formId = form, formInstanceId = TalraLio.NetCommon.Forms.Profiling.InstanceId, authorId = author, workTypeId = memo,
                    attributes = new Dictionary<string, string> { ["profiling_parentname"] = "Acme" } })
            }, null);
            var id = (Guid)Newtonsoft.Json.Linq.JObject.Parse(new System.IO.StreamReader(saved.Content).ReadToEnd())["id"];

            var found = await new TalraLio.Module.Tasks.Interceptors.GetFormTemplatesHandler(container)
                .Handle(new BrowserRequest { Uri = new Uri($"http://local.talralio.com/formtemplates?formid={form}&authorId={author}&workTypeId={memo}") }, null);
            Assert.Equal(new[] { "Acme memos" }, Listed(found, "name"));
            var read = await new TalraLio.Module.Tasks.Interceptors.GetFormTemplateHandler(container).Handle(new BrowserRequest { Uri = new Uri("http://local.talralio.com/formtemplates/" + id) }, null);
            Assert.Equal(HttpStatusCode.OK, read.Code);
            Assert.Equal("Acme", (string)Newtonsoft.Json.Linq.JObject.Parse(new System.IO.StreamReader(read.Content).ReadToEnd())["attributes"]["profiling_parentname"]);
        }

        /// <summary>The form templates settings page (066 ManageFormTemplatesSettingsViewModel, through 024 FormTemplateController) lists the
        /// author's templates of a work type's form and its Save deletes the marked one.</summary>
        [Fact]
        public async Task The_form_templates_settings_page_lists_the_authors_template_and_deletes_it()
        {
            var (result, credentials) = await LoggedOn();
            Assert.Equal(TalraLio.Core.Authentication.AuthenticationResult.Success, result);
            var (form, letter, author) = (TalraLio.NetCommon.Forms.Profiling.Id, Guid.Parse("9e4d2f50-0000-4000-8000-000000000001"), _f.Session.UserId);
            string id;
            using (var client = Authorised(credentials.AccessToken))
            {
                // The template is created straight on the server's REST API.
                // FormTemplateController lists it through the same predicate builder the page uses
                // and then deletes it, after which a GET for it must answer 404.
                var created = await client.PostAsync(new Uri(_f.Server.BaseAddress, "/tasks/v1/form-templates"), new StringContent(
                    $"{{\"Name\":\"Acme letters\",\"Form\":{{\"Id\":\"{form}\"}},\"Author\":{{\"Id\":\"{author}\"}},\"WorkType\":{{\"Id\":\"{letter}\"}},\"FieldValues\":[]}}", System.Text.Encoding.UTF8, "application/json"));
                id = (string)Newtonsoft.Json.Linq.JObject.Parse(await created.Content.ReadAsStringAsync())["Id"];
            }

            var settings = new TalraLio.Client.Forms.FormTemplateController(_f.Session);
            var listed = await settings.GetFormTemplateInfo(new TalraLio.Module.Tasks.Search.FormTemplateSearchPredicateBuilder().Build(author, letter, form), author, letter, form);
            Assert.Equal(new[] { Guid.Parse(id) }, listed.Select(t => t.Id));
            await settings.DeleteFormTemplates(new[] { Guid.Parse(id) });
            using (var client = Authorised(credentials.AccessToken))
            {
                Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync(new Uri(_f.Server.BaseAddress, "/tasks/v1/form-templates/" + id))).StatusCode);
            }
        }

        /// <summary>
        /// Acts as both the timer factory and the timer. Create ignores the callback and returns
        /// this, so the callback never runs. Change with Infinite returns true; the first other due
        /// time completes Started and returns true, and later ones return false.
        /// </summary>
        private sealed class BundleTimer : TalraLio.Client.Common.Infrastructure.Wrappers.IThreadTimerWrapperFactory, TalraLio.Client.Common.Infrastructure.Wrappers.IThreadTimerWrapper
        {
            public TaskCompletionSource<int> Started { get; } = new TaskCompletionSource<int>();
            public TalraLio.Client.Common.Infrastructure.Wrappers.IThreadTimerWrapper Create(System.Threading.TimerCallback callback) => this;
            public bool Change(int dueTime, int period) => dueTime == System.Threading.Timeout.Infinite || Started.TrySetResult(dueTime);
            public void Dispose() { }
        }

        /// <summary>A container with what 066's handlers take from the task module: the session and its JSON serializer.</summary>
        private UnityContainer Handlers()
        {
            // A fresh container on each call, so registrations a test adds never reach other
            // tests. JsonSerializer is registered as a type, so each resolve gets a new instance.
            var container = new UnityContainer();
            container.RegisterInstance(_f.Session);
            container.RegisterType<TalraLio.Client.API.Serialization.IJsonSerializer, TalraLio.Client.API.Serialization.JsonSerializer>();
            return container;
        }

        /// <summary>The task page's handlers with the task module's registrations; the page's writers and pending transcription are not part of these jobs.</summary>
        private UnityContainer TaskPageHandlers()
        {
            // Adds the application, a format helper over the config and session, the task mapping
            // profile, a model converter with the API container's clock, a new task cache and an
            // aggregator. The writer, initial object provider, pending transcription handler and
            // transcription provider are empty mocks, which tests override by registering again.
            // The profile goes into the static TypeMapper on every call, so that mapper is shared
            // across tests.
            var container = Handlers();
            container.RegisterInstance(_f.Application);
            var format = new TalraLio.Client.Common.Infrastructure.Helpers.TaskPropertiesFormatHelper(_f.ConfigEditor, _f.Session);
            container.RegisterInstance<TalraLio.Client.Common.Infrastructure.Helpers.ITaskPropertiesFormatHelper>(format);
            TalraLio.Client.API.Mapping.TypeMapper.AddMapperProfile(new TalraLio.Module.Tasks.Mappings.MapperProfile(format));
            container.RegisterInstance<TalraLio.Module.Tasks.IModelConverter>(new TalraLio.Module.Tasks.ModelConverter(
                UnityConfiguration.Container.Resolve<TalraLio.Client.API.Common.Wrappers.IDateTimeWrapper>(), TalraLio.Client.API.Mapping.TypeMapper.Instance));
            container.RegisterInstance<TalraLio.Module.Tasks.Interfaces.ITaskCache>(new TalraLio.Module.Tasks.TaskCache());
            container.RegisterInstance(new Moq.Mock<TalraLio.Module.Tasks.Writers.IMostRecentlyUsedWriter>().Object);
            container.RegisterInstance(new Moq.Mock<TalraLio.Client.Forms.DataProviders.Interfaces.IInitialFormObjectDataProvider>().Object);
            container.RegisterInstance(new Moq.Mock<TalraLio.Module.Tasks.Interfaces.IPendingTranscriptionHandler>().Object);
            container.RegisterInstance(new Moq.Mock<TalraLio.Module.Tasks.Providers.ITranscriptionProvider>().Object);
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance<AutoMapper.IMapper>(TalraLio.Client.API.Mapping.TypeMapper.Instance);
            return container;
        }

        /// <summary>One field of each item a handler answers with.</summary>
        private static IEnumerable<string> Listed(TalraLio.Shared.WebBrowserControl.WebResourceResponse response, string field) =>
            Newtonsoft.Json.Linq.JArray.Parse(new System.IO.StreamReader(response.Content).ReadToEnd()).Select(x => (string)x[field]);

        /// <summary>A client that calls the server stand-in with the signed-in user's bearer token.</summary>
        private static HttpClient Authorised(string accessToken)
        {
            // The caller owns and disposes the client; every use here is inside a using block.
            var client = new HttpClient();
            client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", accessToken);
            return client;
        }

        /// <summary>Waits until the task's update has gone and the server's push of it is in the cache (the cache has the server's ETag).</summary>
        private async Task Settled(ITokenCredentials credentials, Guid id)
        {
            var tasks = _f.Session.GetService<TalraLio.Client.API.Services.Interfaces.ITaskService>();
            // Two waits of up to 300 × 100 ms, about 30 s each. The first runs until the session
            // has no pending update for the task. The second runs until the cached ETag equals the
            // one from a single GET to the server. Neither wait fails by itself; the caller's
            // asserts do.
            for (var i = 0; i < 300 && tasks.HasPendingUpdate(id); i++) await Task.Delay(100);
            using (var client = Authorised(credentials.AccessToken))
            {
                using (var response = await client.GetAsync(new Uri(_f.Server.BaseAddress, "/tasks/v1/tasks/" + id)))
                    for (var i = 0; i < 300 && tasks.GetById(id).ETag != response.Headers.ETag?.Tag; i++) await Task.Delay(100);
            }
        }

        /// <summary>The server's copy of a task, read until it shows what a commit sent (or 30 s have passed; null while it is not there).</summary>
        private async Task<string> ServerTask(ITokenCredentials credentials, Guid id, Func<string, bool> arrived)
        {
            using (var client = Authorised(credentials.AccessToken))
            {
                string json = null;
                // Up to 900 reads with 100 ms between them, stopping early once a successful read
                // satisfies arrived. A non-success status counts as null. The last read is
                // returned even if arrived never held, so the caller's Contains assert reports it.
                for (var i = 0; i < 900 && (json == null || !arrived(json)); i++)
                {
                    if (i > 0) await Task.Delay(100);
                    // A task a commit creates is not on the server until its upload has run.
                    var response = await client.GetAsync(new Uri(_f.Server.BaseAddress, "/tasks/v1/tasks/" + id));
                    json = response.IsSuccessStatusCode ? await response.Content.ReadAsStringAsync() : null;
                }
                return json;
            }
        }

        [Fact]
        public async Task Refresh_replaces_the_tokens_and_keeps_the_refresh_token_encrypted()
        {
            var (login, result) = await SignedIn();
            // The tokens object is read before the refresh and checked after it, so
            // RefreshTokensAsync updates it in place. The stored refresh token must change and
            // differ from its plain form, which the protector decrypts and the OIDC client can
            // refresh with again.
            var tokens = result.Credentials.TokenManager.Tokens;
            var before = tokens.AccessToken;
            var storedBefore = tokens.RefreshToken;

            Assert.Equal(ErrorCode.Success, await result.Credentials.TokenManager.RefreshTokensAsync("author"));

            Assert.NotEqual(storedBefore, tokens.RefreshToken);
            // What is stored is the protected form; its plain form is the server's token, which refreshes again.
            var plain = login.Protector.Decrypt(tokens.RefreshToken);
            Assert.NotEqual(plain, tokens.RefreshToken);
            Assert.False(string.IsNullOrEmpty(tokens.AccessToken));
            Assert.False((await login.Client.RefreshTokenAsync(plain)).IsError);
        }

        [Fact]
        public async Task A_refresh_token_the_server_rejects_means_the_credentials_have_expired()
        {
            var (login, _) = await SignedIn();
            var factory = new CredentialsFactory(new TokenManagerFactory(new TokenRefreshHandler(login.Manager, login.Client, login.Protector)), login.Protector);
            // Encrypted with the same protector so that decryption works and it is the server that
            // rejects the token. The result must be LoginCredentialExpired with no access token
            // left.
            var stale = factory.Create("author", login.Protector.Encrypt("not-a-token-of-this-server"));

            Assert.Equal(ErrorCode.LoginCredentialExpired, await stale.TokenManager.RefreshTokensAsync("author"));
            Assert.Null(stale.AccessToken);
        }

        /// <summary>The session's token provider names the rejected refresh token as the token manager reports it.</summary>
        [Fact]
        public async Task The_sessions_token_provider_reports_a_rejected_refresh_token_as_expired()
        {
            var (login, _) = await SignedIn();
            var factory = new CredentialsFactory(new TokenManagerFactory(new TokenRefreshHandler(login.Manager, login.Client, login.Protector)), login.Protector);
            var credentials = new SessionCredentialsProvider();
            credentials.SetCredentials(factory.Create("author", login.Protector.Encrypt("not-a-token-of-this-server")));
            // The converter is null because the provider is expected to throw at the refresh,
            // before any conversion. InvalidateToken makes GetSecurityToken refresh, and the
            // rejection surfaces as a SecurityTokenException with REFRESH_TOKEN_EXPIRED.
            var provider = new TalraLio.Client.API.Tokens.OpenIdSecurityTokenProvider(credentials, null,
                UnityConfiguration.Container.Resolve<TalraLio.Client.API.Logging.ILogger>(), UnityConfiguration.Container.Resolve<TalraLio.Client.API.Common.Wrappers.IDateTimeWrapper>());
            provider.InvalidateToken();

            var rejected = Assert.Throws<SecurityTokenException>(() => provider.GetSecurityToken());
            Assert.Equal(ErrorCode.REFRESH_TOKEN_EXPIRED, rejected.Error);
        }

        [Fact]
        public async Task Without_a_refresh_token_no_refresh_is_tried()
        {
            var login = MakeLogin();
            var factory = new CredentialsFactory(new TokenManagerFactory(new TokenRefreshHandler(login.Manager, login.Client, login.Protector)), login.Protector);

            // A null refresh token gives LoginFailed, not the LoginCredentialExpired of a rejected
            // token.
            Assert.Equal(ErrorCode.LoginFailed, await factory.Create("author", null).TokenManager.RefreshTokensAsync("author"));
        }

        [Fact]
        public async Task Login_states_run_from_connecting_through_the_browser_to_logged_in()
        {
            var login = MakeLogin();
            // Context takes the fixture's session only for its logger, plus the authority from the
            // manager. Both Reached tasks are made before ChangeState, so no state reached during
            // the run is missed.
            var context = new Context(_f.Session, (OidcIdentityProvider)login.Manager.Initialise());
            var browserOpened = context.Reached(StateType.Waiting);
            var loggedIn = context.Reached(StateType.LoggedIn);

            context.ChangeState(new ConnectingState(context, login.Worker));
            await browserOpened.TimeoutAfter(TimeSpan.FromSeconds(30));
            Assert.NotNull(context.Authority.Settings);

            var redirect = await SignIn(context.OpenedUrl, "author", "author-pass");
            login.Worker.ProcessResponse(redirect.Headers.Location.AbsoluteUri);
            await loggedIn.TimeoutAfter(TimeSpan.FromSeconds(30));

            // The states in the order ChangeState recorded them. OpenedUrl is the address the
            // Waiting state passed to Logon(string), which SignIn then opens.
            Assert.Equal(new[] { StateType.Connecting, StateType.Online, StateType.Waiting, StateType.LoggedIn }, context.States.ToArray());
            Assert.True(context.OidcCompleted);
            var credentials = Assert.IsAssignableFrom<ITokenCredentials>(context.LoggedOnWith);
            Assert.False(string.IsNullOrEmpty(credentials.AccessToken));
        }

        [Fact]
        public async Task A_code_the_server_does_not_know_ends_the_login_in_error()
        {
            var login = MakeLogin();
            var context = new Context(_f.Session, (OidcIdentityProvider)login.Manager.Initialise());
            var browserOpened = context.Reached(StateType.Waiting);
            var errored = context.Reached(StateType.Errored);

            context.ChangeState(new ConnectingState(context, login.Worker));
            await browserOpened.TimeoutAfter(TimeSpan.FromSeconds(30));
            var redirect = await SignIn(context.OpenedUrl, "author", "author-pass");
            // The regex replaces the code parameter's value, up to the next &, with one the server
            // never issued. The login ends in Errored with FailedToLogon and no credentials.
            var forged = Regex.Replace(redirect.Headers.Location.AbsoluteUri, "code=[^&]*", "code=forged");
            login.Worker.ProcessResponse(forged);
            await errored.TimeoutAfter(TimeSpan.FromSeconds(30));

            Assert.Equal(ErrorCode.FailedToLogon, context.Error);
            Assert.Null(context.LoggedOnWith);
        }

        /// <summary>A sign-in the provider answers with Unauthorized ends in the error that the login window's notification explains (Unauthorised).</summary>
        [Fact]
        public async Task A_sign_in_answered_unauthorized_ends_in_the_error_the_login_window_explains()
        {
            var login = MakeLogin();
            var context = new Context(_f.Session, (OidcIdentityProvider)login.Manager.Initialise());
            var browserOpened = context.Reached(StateType.Waiting);
            var errored = context.Reached(StateType.Errored);

            context.ChangeState(new ConnectingState(context, login.Worker));
            await browserOpened.TimeoutAfter(TimeSpan.FromSeconds(30));
            // An error response with no code is handed to the worker without any sign-in, and
            // Unauthorized becomes ErrorCode.Unauthorised.
            login.Worker.ProcessResponse("/?error=Unauthorized");
            await errored.TimeoutAfter(TimeSpan.FromSeconds(30));

            Assert.Equal(ErrorCode.Unauthorised, context.Error);
        }

        [Fact]
        public async Task With_the_identity_provider_unreachable_and_no_earlier_logon_the_login_ends_offline_in_error()
        {
            var login = MakeLogin();
            login.Manager.Initialise();
            // Binding port 0 takes a free port from the OS, and stopping the listener leaves
            // nothing on it, so connections to that URL are refused. The states must run
            // Connecting, Offline, Errored with IdentityServerOffline, within a 60 s limit.
            var listener = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var deadPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var context = new Context(_f.Session, new OidcIdentityProvider { Url = $"http://127.0.0.1:{deadPort}", AllowEmbeddedBrowser = true });
            var errored = context.Reached(StateType.Errored);

            context.ChangeState(new ConnectingState(context, login.Worker));
            await errored.TimeoutAfter(TimeSpan.FromSeconds(60));

            Assert.Equal(new[] { StateType.Connecting, StateType.Offline, StateType.Errored }, context.States.ToArray());
            Assert.Equal(ErrorCode.IdentityServerOffline, context.Error);
        }

        [Fact]
        public async Task A_settings_fetch_that_times_out_ends_the_login_offline_in_error()
        {
            var worker = new Moq.Mock<ILoginWorker>();
            // The mocked settings fetch faults with TimeoutException and must take the same
            // Connecting, Offline, Errored path as an unreachable provider.
            worker.Setup(w => w.GetOpenIdSettings(Moq.It.IsAny<string>())).Returns(Task.FromException<OpenIdSettings>(new TimeoutException()));
            var context = new Context(_f.Session, new OidcIdentityProvider { Url = "http://127.0.0.1:1", AllowEmbeddedBrowser = true });
            var errored = context.Reached(StateType.Errored);

            context.ChangeState(new ConnectingState(context, worker.Object));
            await errored.TimeoutAfter(TimeSpan.FromSeconds(30));

            Assert.Equal(new[] { StateType.Connecting, StateType.Offline, StateType.Errored }, context.States.ToArray());
        }

        [Fact]
        public async Task An_empty_login_url_ends_the_login_offline_in_error()
        {
            var worker = new Moq.Mock<ILoginWorker>();
            // Empty settings succeed, so the state reaches Online. The empty URL from
            // PrepareLoginAsync then sends it to Offline and Errored.
            worker.Setup(w => w.GetOpenIdSettings(Moq.It.IsAny<string>())).Returns(Task.FromResult(new OpenIdSettings()));
            worker.Setup(w => w.PrepareLoginAsync()).Returns(Task.FromResult(""));
            var context = new Context(_f.Session, new OidcIdentityProvider { Url = "http://127.0.0.1:1", AllowEmbeddedBrowser = true });
            var errored = context.Reached(StateType.Errored);

            context.ChangeState(new ConnectingState(context, worker.Object));
            await errored.TimeoutAfter(TimeSpan.FromSeconds(30));

            Assert.Equal(new[] { StateType.Connecting, StateType.Online, StateType.Offline, StateType.Errored }, context.States.ToArray());
        }

        /// <summary>
        /// The login view model's part in the flow (ILoginContext), without its window: it changes state as the view
        /// model does (exit, enter, announce, log on), records what the states ask of it.
        /// </summary>
        private sealed class Context : ILoginContext
        {
            private ILoginState _current;
            /// <summary>
            /// Pending waits, each pairing a state type with the source Reached returned. They are
            /// completed in ChangeState after the new state's Logon has run.
            /// </summary>
            private readonly List<(StateType Type, TaskCompletionSource<bool> Done)> _waits = new List<(StateType, TaskCompletionSource<bool>)>();

            public Context(ISession session, OidcIdentityProvider authority)
            {
                Authority = authority;
                // The session is cast to the API's own IServiceProvider to resolve the logger
                // service the states use.
                Logger = ((TalraLio.Client.API.IServiceProvider)session).GetService<ILoggerService>();
            }

            public List<StateType> States { get; } = new List<StateType>();
            public string OpenedUrl { get; private set; }
            public TalraLio.Core.Credentials.ICredentials LoggedOnWith { get; private set; }
            public bool OidcCompleted { get; private set; }
            public ErrorCode? Error { get; private set; }

            public OidcIdentityProvider Authority { get; }
            public StateType CurrentState => _current.GetState();
            public ILoggerService Logger { get; }
            public TaskScheduler TaskScheduler => TaskScheduler.Default;
            /// <summary>
            /// Starts with an empty delegate, so raising the event with no subscriber does not
            /// throw.
            /// </summary>
            public event Action<StateType> StateChanged = delegate { };

            public Task Reached(StateType type)
            {
                var done = new TaskCompletionSource<bool>();
                lock (_waits) _waits.Add((type, done));
                return done.Task;
            }

            public void Logon(string url) => OpenedUrl = url;
            public void Logon(TalraLio.Core.Credentials.ICredentials credentials) => LoggedOnWith = credentials;
            public void OidcLogonComplete() => OidcCompleted = true;
            public void HandleError(ErrorCode errorCode) => Error = errorCode;

            public void ChangeState(ILoginState state)
            {
                // Exits the old state, enters the new one, records and announces its type, calls
                // its Logon, and only then completes waits for that type. If a state's Logon moves
                // on to the next state, that happens inside this call, so States lists the outer
                // state first and waits for the inner state complete first.
                _current?.ExitState();
                _current = state;
                _current.EnterState();
                var type = _current.GetState();
                lock (States) States.Add(type);
                StateChanged(type);
                _current.Logon();
                // Waits are never removed. A type reached again completes nothing new, because
                // TrySetResult ignores a source that is already complete.
                lock (_waits) foreach (var w in _waits.Where(w => w.Type == type)) w.Done.TrySetResult(true);
            }
        }
    }

    internal static class TaskTimeouts
    {
        /// <summary>
        /// Races the task against a delay. If the delay wins, TimeoutException is thrown and the
        /// task keeps running unobserved. Otherwise awaiting the task again rethrows its own
        /// exception, if it has one.
        /// </summary>
        public static async Task TimeoutAfter(this Task task, TimeSpan timeout)
        {
            if (await Task.WhenAny(task, Task.Delay(timeout)) != task) throw new TimeoutException();
            await task;
        }

        /// <summary>
        /// The same race for a task with a result, returning that result when the task finishes
        /// first.
        /// </summary>
        public static async Task<T> TimeoutAfter<T>(this Task<T> task, TimeSpan timeout)
        {
            if (await Task.WhenAny(task, Task.Delay(timeout)) != task) throw new TimeoutException();
            return await task;
        }
    }
}
