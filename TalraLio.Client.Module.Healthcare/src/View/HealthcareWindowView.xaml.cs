/*
 * Hosts the healthcare web UI in a WebView2 browser and relays messages in both directions. The
 * constructor makes the view model the DataContext, subscribes to its events and builds a script
 * host object seeded with URLs, ambient settings and tokens. Calls from page script raise events
 * on that object, which are forwarded to view-model methods. Browser setup waits for the browser's
 * first Loaded event. In the other direction, view-model events run named JavaScript functions
 * with JSON arguments on the dispatcher, and a shutdown signal of true detaches the script
 * handlers and closes WebView2.
 */
using TalraLio.Client.API;
using TalraLio.Client.API.Serialization;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Module.Healthcare.ViewModel;
using TalraLio.Devices.Configuration.Services;
using TalraLio.NetCommon;
using TalraLio.Shared.WebBrowserControl;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using TalraLio.Client.Infrastructure.Events;
using TalraLio.Client.Models.InitialObject;
using TalraLio.Devices.Configuration.Model;
using Microsoft.Practices.Prism.PubSubEvents;
using Newtonsoft.Json;

namespace Talralio.Client.Module.Healthcare.View
{
    [ExcludeFromCodeCoverage]
    public partial class HealthcareWindowView : UserControl
    {
        private readonly IDispatcher _dispatcher;
        private readonly ScriptedMessageHandler jsObject;
        private readonly IJsonSerializer jsonSerializer;
        /// <summary>
        /// False before InitializeComponent creates the browser, and false until WPF initializes
        /// it, in which case scripts are dropped.
        /// </summary>
        private bool CanExecuteScript => Webview2Browser != null && Webview2Browser.IsInitialized;

        /// <summary>
        /// ViewModel is assigned before InitializeComponent so that bindings in the markup see the
        /// DataContext. TokenCredentials must be non-null here.
        /// </summary>
        public HealthcareWindowView(IHealthcareWindowViewModel viewModel, IDispatcherProvider dispatcherProvider, IJsonSerializer jsonSerializer)
        {
            _dispatcher = dispatcherProvider.GetDispatcher();
            ViewModel = viewModel;
            ViewModel.JSInjected += ViewModel_JSInjected;
            viewModel.TaskSent += OnNewTaskSent;
            viewModel.ShutDown += ViewModel_ShutDown;
            InitializeComponent();
            Webview2Browser.Loaded += HealthcareWindowView_Loaded;
            this.jsonSerializer = jsonSerializer;
            // Values are copied once at construction; tokens refreshed later reach the page only
            // through RefreshTokenRequested.
            var appConfigBridge = new AppConfigBridge
            {
                // As this js is running on the client , we https:// subdomain to
                // refer identity server. Direct naked doamin will not work.
                IdentityServerUrl = $"https://{ViewModel.WebView2IdentityServerUrl}/",
                HealthcareApiUrl = ViewModel.HealthcareApiUrl,
                HealthcareUiUrl = ViewModel.HealthcareUiUrl,
                IsAmbientDefault = ViewModel.IsAmbientDefault,
                IsAmbientEnabled = ViewModel.IsAmbientEnabled,
                SelectedAudioDeviceName = ViewModel.SelectedAudioDeviceName,
                AccessToken = ViewModel.TokenCredentials.AccessToken,
                IdToken = ViewModel.TokenCredentials.IdentityToken,
                RefreshToken = ViewModel.TokenCredentials.RefreshToken
            };

            jsObject = new ScriptedMessageHandler(appConfigBridge);
            jsObject.SendAppointmentRequested += JsInteractionObject_SendAppointmentRequested;
            jsObject.OpenTaskRequested += JsInteractionObject_OpenTaskRequested;
            jsObject.OpenTaskAfterDocumentCreationRequested += JsInteractionObject_OpenTaskAfterDocumentCreationRequested;
            jsObject.IsAmbientOpenedRequested += JsInteractionObject_IsAmbientOpenedRequested;
            jsObject.ClearAppointmentRequested += JsInteractionObject_ClearAppointmentRequested;
            jsObject.RefreshTokenRequested += JsInteractionObject_RefreshTokenRequested;
            jsObject.DiscardAmbientSessionRequested += JsInteractionObject_DiscardAmbientSessionRequested;
        }

        /// <summary>
        /// Returns the freshly refreshed tokens to the page script. Exceptions from the view model
        /// go back to the script caller.
        /// </summary>
        private async Task<TokenRefreshResponse> JsInteractionObject_RefreshTokenRequested(ScriptedMethodEventArgs e)
        {
            var refreshedTokens = await ViewModel.RefreshTokensAsync();
            return new TokenRefreshResponse
            {
                AccessToken = refreshedTokens.AccessToken,
                IdToken = refreshedTokens.IdentityToken,
                RefreshToken = refreshedTokens.RefreshToken
            };
        }

        /// <summary>
        /// Unsubscribing keeps a later Loaded, such as the control re-entering the visual tree,
        /// from adding the host object and navigating a second time.
        /// </summary>
        private void HealthcareWindowView_Loaded(object sender, RoutedEventArgs e)
        {
            InitializeWebView2AndNavigate();
            Webview2Browser.Loaded -= HealthcareWindowView_Loaded;
        }

        private void InitializeWebView2AndNavigate()
        {
            // Page script reaches jsObject under the name "scriptedMethodBound", so that name must
            // match what the page calls.
            Webview2Browser.AddHostObjectToScript("scriptedMethodBound", jsObject);
            // The browser is still creating its environment here: it attaches the host object and
            // opens Source once that is done (navigating now would start WebView2 without them).
            Webview2Browser.Source = ViewModel.LocalizedHealthcareUiUrl;
            Webview2Browser.Focus();
        }

        /// <summary>
        /// A false argument does nothing. Only the script-object handlers are detached; the
        /// view-model subscriptions stay. Shutdown is marshalled through the dispatcher because the
        /// event may be raised on another thread.
        /// </summary>
        private void ViewModel_ShutDown(object sender, bool e)
        {
            if (e)
            {
                jsObject.SendAppointmentRequested -= JsInteractionObject_SendAppointmentRequested;
                jsObject.OpenTaskRequested -= JsInteractionObject_OpenTaskRequested;
                jsObject.OpenTaskAfterDocumentCreationRequested -= JsInteractionObject_OpenTaskAfterDocumentCreationRequested;
                jsObject.IsAmbientOpenedRequested -= JsInteractionObject_IsAmbientOpenedRequested;
                jsObject.ClearAppointmentRequested -= JsInteractionObject_ClearAppointmentRequested;
                jsObject.RefreshTokenRequested -= JsInteractionObject_RefreshTokenRequested;
                jsObject.DiscardAmbientSessionRequested -= JsInteractionObject_DiscardAmbientSessionRequested;
                _dispatcher.Invoke(() => Webview2Browser.ShutDownWebView2());
            }
        }

        /// <summary>
        /// Stored as the DataContext, so if the DataContext is replaced with another type, the
        /// getter returns null.
        /// </summary>
        public IHealthcareWindowViewModel ViewModel
        {
            get => DataContext as IHealthcareWindowViewModel;
            private set => DataContext = value;
        }

        /// <summary>
        /// The appointment id falls back to "" when the task has no field_encounterid attribute.
        /// Being async void, exceptions here are not returned to the raiser.
        /// </summary>
        private async void OnNewTaskSent(object sender, TaskSavedEventArgs e) =>
            await ExecuteJSMethod("onNewTaskSent", new
            {
                id = e.TaskParameters.TaskId.ToString(),
                createOnBehalfOfName = e.TaskParameters.CreateOnBehalfOfName,
                creatorEntityID = e.TaskParameters.CreateOnBehalfOf.ToString(),
                appointmentId = e.TaskParameters.CustomAttributes.TryGetValue("field_encounterid", out var encounterId) ? encounterId : ""
            });

        private async void ViewModel_JSInjected(object sender, JsInvokeEventArgs e)
            => await ExecuteJSMethod(e.MethodName, e.Parameter);

        /// <summary>
        /// Awaited, so the page script's call completes only after the form object is populated.
        /// </summary>
        private async Task JsInteractionObject_SendAppointmentRequested(SendAppointmentEventArgs e)
            => await ViewModel.PopulateFormInitialObject(e.Encounter);

        /// <summary>
        /// The synchronous forwarders below return an already-completed task, which signals
        /// completion to the script as soon as the view-model call returns.
        /// </summary>
        private Task JsInteractionObject_OpenTaskRequested(ScriptedMethodEventArgs e)
        {
            ViewModel.OpenTaskRequested();
            return Task.CompletedTask;
        }

        private Task JsInteractionObject_OpenTaskAfterDocumentCreationRequested(OpenTaskAfterDocumentCreationEventArgs e)
        {
            ViewModel.OpenTaskAfterDocumentCreationRequested(e);
            return Task.CompletedTask;
        }

        private Task JsInteractionObject_IsAmbientOpenedRequested(IsAmbientOpenedEventArgs e)
        {
            ViewModel.AmbientToggled(e);
            return Task.CompletedTask;
        }

        private Task JsInteractionObject_ClearAppointmentRequested(ScriptedMethodEventArgs e)
        {
            ViewModel.ClearFormInitialObject();
            return Task.CompletedTask;
        }

        private Task JsInteractionObject_DiscardAmbientSessionRequested(ScriptedMethodEventArgs e)
        {
            ViewModel.PublishHealthcareEvent();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Scripts are dropped when the browser isn't ready. The dispatcher call is not awaited, so
        /// this finishes once the script is queued, and errors from the script are not observed
        /// here. The method name is inserted as-is. Example: "onNewTaskSent" with a parameter
        /// serializing to {"id":"5"} runs onNewTaskSent({"id":"5"}).
        /// </summary>
        private async Task ExecuteJSMethod(string methodName, object parameter = null)
        {
            if (!CanExecuteScript)
            {
                return;
            }

            await Task.Run(() =>
            {
                if (parameter == null)
                {
                    var script = $"{methodName}();";
                    _dispatcher.InvokeAsync(async () => await Webview2Browser.ExecuteJavascriptAsync(script));
                }
                else
                {
                    var json = jsonSerializer.Serialize(parameter);
                    var script = $"{methodName}({json});";
                    _dispatcher.InvokeAsync(async () => await Webview2Browser.ExecuteJavascriptAsync(script));
                }
            });
        }
    }
}
