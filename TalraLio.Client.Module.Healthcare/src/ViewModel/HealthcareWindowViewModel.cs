/*
 * Bridges the healthcare web page and the rest of the client: the constructor reads the page's
 * addresses, prepares the ambient handler and subscribes to client events that it re-raises as
 * JSInjected, TaskSent or ShutDown for the view. The view's calls in the other direction are
 * either forwarded to the ambient handler or the initial form object provider, or published as
 * client events. Nothing is unsubscribed here.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Microsoft.Practices.Prism.PubSubEvents;
using TalraLio.Client.API;
using TalraLio.Client.API.Comms;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Configuration;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Forms.DataProviders.Interfaces;
using TalraLio.Client.Infrastructure.Events;
using TalraLio.Client.Models.InitialObject;
using TalraLio.Core.Credentials;
using TalraLio.NetCommon;
using Talralio.Client.Module.Healthcare;
using Talralio.Client.Module.Healthcare.Helpers;

namespace TalraLio.Client.Module.Healthcare.ViewModel
{
    /// <summary>
    /// Feeds the healthcare page: its addresses from the site data, the ambient settings, the
    /// signed-in user's tokens; turns the page's callbacks into the client's events and passes
    /// the client's healthcare events on to the page as script calls.
    /// </summary>
    public class HealthcareWindowViewModel : IHealthcareWindowViewModel
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly IHealthcareAmbientHandler _ambientHandler;
        private readonly IHealthcareFhirPropertiesBuilder _fhirPropertiesBuilder;
        private readonly IInitialFormObjectDataProvider _initialFormObjectDataProvider;
        private readonly IClientCredentialsProvider _credentialsProvider;
        private readonly ISecurityTokenManager _securityTokenManager;

        public event EventHandler<JsInvokeEventArgs> JSInjected;
        public event EventHandler<TaskSavedEventArgs> TaskSent;
        public event EventHandler<bool> ShutDown;

        public HealthcareWindowViewModel(
            ISession session,
            IEventAggregator eventAggregator,
            IEnvironmentSettings environmentSettings,
            IHealthcareAmbientHandler ambientHandler,
            IHealthcareFhirPropertiesBuilder fhirPropertiesBuilder,
            IInitialFormObjectDataProvider initialFormObjectDataProvider,
            IClientCredentialsProvider credentialsProvider,
            ISecurityTokenManager securityTokenManager)
        {
            // The session is read only here, for the site data, so it is checked but not kept.
            if (session == null)
                throw new ArgumentNullException(nameof(session));
            _eventAggregator = eventAggregator ?? throw new ArgumentNullException(nameof(eventAggregator));
            _ambientHandler = ambientHandler ?? throw new ArgumentNullException(nameof(ambientHandler));
            _fhirPropertiesBuilder = fhirPropertiesBuilder ?? throw new ArgumentNullException(nameof(fhirPropertiesBuilder));
            _initialFormObjectDataProvider = initialFormObjectDataProvider ?? throw new ArgumentNullException(nameof(initialFormObjectDataProvider));
            _credentialsProvider = credentialsProvider ?? throw new ArgumentNullException(nameof(credentialsProvider));
            // The token manager is not null-checked; without it RefreshTokensAsync returns the
            // current credentials without renewing them.
            _securityTokenManager = securityTokenManager;

            // A null environmentSettings, security service or site data leaves the matching
            // address null rather than throwing.
            WebView2IdentityServerUrl = environmentSettings?.IdentityServerUrl;
            var siteData = session.GetService<ISecurityService>()?.GetSiteData();
            HealthcareApiUrl = siteData?.HealthcareApiUrl;
            HealthcareUiUrl = siteData?.HealthcareUiUrl;

            // Runs before the subscriptions, so the ambient state the IsAmbient properties read is
            // set up before any ambient event reaches this view model.
            _ambientHandler.SetupAmbient();

            // Only a sent task's save carries TaskParameters (066 PutTaskHandler); other saves publish empty args.
            _eventAggregator.GetEvent<TaskSavedEvent>().Subscribe(args => TaskSent?.Invoke(this, args), ThreadOption.PublisherThread, false, args => args.TaskParameters != null);
            // Each of the three script events goes through InjectScript with its script name and,
            // respectively, no argument, the enabled flag or the audio device name.
            _eventAggregator.GetEvent<HealthcareInvokeScriptEvent>().Subscribe(args => InjectScript(args.ScriptName));
            _eventAggregator.GetEvent<HealthcareAmbientSettingsEvent>().Subscribe(args => InjectScript(args.ScriptName, args.IsEnabled));
            _eventAggregator.GetEvent<HealthcareAmbientAudioDeviceChangedEvent>().Subscribe(args => InjectScript(args.ScriptName, args.SelectedAudioDeviceName));
            // ShutDown is always raised with true.
            _eventAggregator.GetEvent<ShuttingDownEvent>().Subscribe(args => ShutDown?.Invoke(this, true));
        }

        public string WebView2IdentityServerUrl { get; }

        public string HealthcareApiUrl { get; }

        public string HealthcareUiUrl { get; }

        /// <summary>
        /// The page address with the user's UI culture as its "lang" query value.
        /// </summary>
        public string LocalizedHealthcareUiUrl
        {
            get
            {
                // A null or empty address is returned as it is, with no lang value added.
                if (string.IsNullOrEmpty(HealthcareUiUrl))
                    return HealthcareUiUrl;
                // The separator depends on an existing query: "page" becomes "page?lang=en-US" and
                // "page?x=1" becomes "page?x=1&lang=en-US".
                var separator = HealthcareUiUrl.Contains("?") ? "&" : "?";
                return $"{HealthcareUiUrl}{separator}lang={Uri.EscapeDataString(CultureInfo.CurrentUICulture.Name)}";
            }
        }

        public bool IsAmbientDefault => _ambientHandler.IsAmbientDefault;

        public bool IsAmbientEnabled => _ambientHandler.IsAmbientEnabled;

        public string SelectedAudioDeviceName => _ambientHandler.SelectedAudioDeviceName;

        /// <summary>
        /// Null whenever the provider's credentials are not token credentials, because of the as
        /// cast.
        /// </summary>
        public ITokenCredentials TokenCredentials => _credentialsProvider.GetCredentials() as ITokenCredentials;

        /// <summary>
        /// Asks the token manager for a valid token (it renews expired ones) and hands back the
        /// credentials then current.
        /// </summary>
        public async Task<ITokenCredentials> RefreshTokensAsync()
        {
            // The token call runs on a thread-pool thread so the caller's thread is not blocked;
            // its return value is discarded and the credentials are read again afterwards.
            if (_securityTokenManager != null)
                await Task.Run(() => _securityTokenManager.GetSecurityToken());
            return TokenCredentials;
        }

        public async Task PopulateFormInitialObject(FhirEncounter encounter)
        {
            // The mapping is awaited first, so LoadObjectProperties receives the finished
            // properties.
            var mapped = await _fhirPropertiesBuilder.BuildFhirProperties(encounter);
            _initialFormObjectDataProvider.LoadObjectProperties(mapped);
        }

        public void ClearFormInitialObject() => _initialFormObjectDataProvider.Clear();

        /// <summary>
        /// Always asks for a voice task.
        /// </summary>
        public void OpenTaskRequested() =>
            _eventAggregator.GetEvent<NewTaskEvent>().Publish(new NewTaskEventArgs { TaskType = TaskType.Voice });

        public void OpenTaskAfterDocumentCreationRequested(OpenTaskAfterDocumentCreationEventArgs args) =>
            _ambientHandler.HandleAmbientResponse(args);

        /// <summary>
        /// A null args publishes false, reporting the ambient view as closed.
        /// </summary>
        public void AmbientToggled(IsAmbientOpenedEventArgs args) =>
            _eventAggregator.GetEvent<HealthcareAmbientOpenedEvent>().Publish(new HealthcareAmbientOpenedEventArgs(args?.IsAmbientOpened ?? false));

        /// <summary>
        /// Re-announces healthcare mode: its listeners reset their ambient state (the ambient
        /// button becomes available again) after the page discarded its ambient session.
        /// </summary>
        public void PublishHealthcareEvent() =>
            _eventAggregator.GetEvent<HealthcareEvent>().Publish(new HealthcareToggleEventArgs(true));

        /// <summary>
        /// With no parameter the page's script is called without an argument.
        /// </summary>
        private void InjectScript(string scriptName, object parameter = null) =>
            JSInjected?.Invoke(this, new JsInvokeEventArgs(scriptName, parameter));
    }
}
