/*
 * Hosts a WebView2 browser in a WPF control and routes its events through lists of interceptors
 * set as dependency properties. On the first Loaded it builds the WebView2 environment with a
 * custom "bhapp" scheme and extra browser arguments, attaches queued host objects, filters every
 * resource request and subscribes its handlers before navigating to Source. Request interception
 * runs through interceptors in list order: the first that redirects or returns a response ends it,
 * and otherwise DefaultInterceptionBehaviour decides. Interceptor settings supply cookies,
 * redirects and one-shot headers. Page messages are JSON objects whose "eventName" selects a
 * handler and whose "data" is deserialized for it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace TalraLio.Shared.WebBrowserControl
{
    /// <summary>
    /// Interaction logic for WebBrowser.xaml
    /// </summary>
    public partial class WebBrowser : UserControl
    {
        public WebBrowser()
        {
            // The registered defaults of these properties are null, so each control gets its own
            // empty lists here and the handlers can iterate them without a null check.
            RequestInterceptors = new List<IWebViewRequestInterceptor>();
            ResponseInterceptors = new List<IWebViewResponseInterceptor>();
            SourceChangedInterceptors = new List<IWebViewSourceChangedInterceptor>();
            ServerCertificateErrorInterceptors = new List<IWebViewCertificateErrorInterceptor>();
            MessageHandlers = new List<IWebMessageHandler>();
            ToAttachObjects = new Dictionary<string, object>();

            InitializeComponent();

            // WPF can raise Loaded again when the control is re-parented; only the first run
            // initializes, so the environment is created and the handlers subscribed once.
            Loaded += (s, e) =>
            {
                if (isInitStarted)
                {
                    return;
                }
                isInitStarted = true;
                // The async lambda is handed to the dispatcher, and the steps after its first
                // await run later on the UI thread once Loaded has returned.
                Dispatcher.Invoke(async () =>
                {
                    CoreWebView2CustomSchemeRegistration customSchemeRegistration = new CoreWebView2CustomSchemeRegistration("bhapp");
                    List<CoreWebView2CustomSchemeRegistration> customSchemeRegistrations = new List<CoreWebView2CustomSchemeRegistration>();
                    customSchemeRegistrations.Add(customSchemeRegistration);

                    // Arguments are: extra browser flags, language (null), target browser version
                    // (null), single sign-on (false, set to true just below) and the custom scheme
                    // list.
                    CoreWebView2EnvironmentOptions options = new CoreWebView2EnvironmentOptions(
                                                                    "--disable-features=msSmartScreenProtection",
                                                                    null,
                                                                    null,
                                                                    false,
                                                                    customSchemeRegistrations);
                    options.AllowSingleSignOnUsingOSPrimaryAccount = true;
                    // A port of 0, the default, adds no flag; for example 9222 appends "
                    // --remote-debugging-port=9222".
                    if (RemoteDebuggingPort > 0)
                    {
                        options.AdditionalBrowserArguments += $" --remote-debugging-port={RemoteDebuggingPort}";
                    }

                    if (!string.IsNullOrEmpty(IdentityServerUrl))
                    {
                        options.AdditionalBrowserArguments += " --auth-server-allowlist=" + IdentityServerUrl;
                    }
                    // A null browser folder uses the installed WebView2 runtime; UserDataFolder is
                    // where the profile, including cookies, is kept.
                    CoreWebView2Environment webView2Env = await CoreWebView2Environment.CreateAsync(null,
                                                                                                    UserDataFolder, options);
                    await WebViewControl.EnsureCoreWebView2Async(webView2Env);

                    // CoreWebView2 exists only after EnsureCoreWebView2Async, so host objects can
                    // be allowed and attached only from here on.
                    WebViewControl.CoreWebView2.Settings.AreHostObjectsAllowed = true;
                    if (ToAttachObjects != null)
                    {
                        foreach (var hostObject in ToAttachObjects)
                        {
                            WebViewControl.CoreWebView2.AddHostObjectToScript(hostObject.Key, hostObject.Value);
                        }
                        // Queued objects are consumed only here, so AddHostObjectToScript must be
                        // called before this first initialization runs.
                        ToAttachObjects.Clear();
                    }

                    // Without a filter WebResourceRequested is not raised; "*" with All contexts
                    // and source kinds sends every request through HandleWebResourceRequested.
                    WebViewControl.CoreWebView2.AddWebResourceRequestedFilter("*",
                                                                              CoreWebView2WebResourceContext.All,
                                                                              CoreWebView2WebResourceRequestSourceKinds.All);
                    WebViewControl.CoreWebView2.WebResourceRequested += HandleWebResourceRequested;
                    WebViewControl.CoreWebView2.SourceChanged += HandleSourceChanged;
                    WebViewControl.CoreWebView2.WebResourceResponseReceived += HandleWebResourceResponseReceived;
                    WebViewControl.CoreWebView2.ServerCertificateErrorDetected += HandleServerCertificateError;
                    WebViewControl.CoreWebView2.Settings.AreDevToolsEnabled = EnableDevTools;
                    WebViewControl.CoreWebView2.ContextMenuRequested += HandleContextMenuRequested;
                    WebViewControl.CoreWebView2.NavigationCompleted += HandleNavigationCompleted;
                    WebViewControl.CoreWebView2.NavigationStarting += HandleNavigationStarting;
                    WebViewControl.CoreWebView2.WebMessageReceived += HandleWebMessageReceived;

                    // Handlers are subscribed before this first navigation so that it is
                    // intercepted too. Source must hold an absolute URI here, or new Uri throws.
                    WebViewControl.Source = new Uri(Source);
                    // NavigateToString ignores calls until this flag is set.
                    isWebViewLoaded = true;
                });
            };
        }
        /// <summary>
        /// A page message looks like {"eventName": "save", "data": {...}}; these names are the two
        /// keys read from it.
        /// </summary>
        private static string WebMessageEventDiscriminatorField = "eventName";
        private static string WebMessagePayloadField = "data";

        /// <summary>
        /// One static instance is the default for every control that does not set
        /// JsonSerializerSettings, and it names properties in camelCase.
        /// </summary>
        private static readonly JsonSerializerSettings DefaultJsonSerializerSettings = new JsonSerializerSettings
    {
        ContractResolver = new CamelCasePropertyNamesContractResolver()
        };
        private Dictionary<string, object> ToAttachObjects;
        private bool isInitStarted;


        /// <summary>
        /// No change callback is registered, so setting Source alone does not navigate after load;
        /// ChangeUrl sets both it and the WebView's Source.
        /// </summary>
        public string Source
        {
            get
            {
                return (string)GetValue(SourceProperty);
            }
            set { SetValue(SourceProperty, value); }
        }
        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register("Source", typeof(string), typeof(WebBrowser), new PropertyMetadata(null));

        public string UserDataFolder
        {
            get { return (string)GetValue(UserDataFolderProperty); }
            set { SetValue(UserDataFolderProperty, value); }
        }
        public static readonly DependencyProperty UserDataFolderProperty =
            DependencyProperty.Register("UserDataFolder", typeof(string), typeof(WebBrowser), new PropertyMetadata(null));

        public string IdentityServerUrl
        {
            get { return (string)GetValue(IdentityServerUrlProperty); }
            set { SetValue(IdentityServerUrlProperty, value); }
        }
        public static readonly DependencyProperty IdentityServerUrlProperty =
            DependencyProperty.Register("IdentityServerUrl", typeof(string), typeof(WebBrowser), new PropertyMetadata(null));


        public bool EnableDevTools
        {
            get { return (bool)GetValue(EnableDevToolsKeyProperty); } 
            set { SetValue(EnableDevToolsKeyProperty, value); }
        }
        public static readonly DependencyProperty EnableDevToolsKeyProperty =
            DependencyProperty.Register("EnableDevTools", typeof(bool), typeof(WebBrowser), new PropertyMetadata(false));

        public int RemoteDebuggingPort
        {
            get { return (int)GetValue(RemoteDebuggingPortKeyProperty); } 
            set { SetValue(RemoteDebuggingPortKeyProperty, value); }
        }
        public static readonly DependencyProperty RemoteDebuggingPortKeyProperty =
            DependencyProperty.Register("RemoteDebuggingPort", typeof(int), typeof(WebBrowser), new PropertyMetadata(0));

        /// <summary>
        /// Names of context menu items to keep; null or empty leaves the menu unchanged.
        /// </summary>
        public List<string> ContextMenuList
        {
            get { return (List<string>)GetValue(ContextMenuListProperty); }
            set { SetValue(ContextMenuListProperty, value); }
        }
        public static readonly DependencyProperty ContextMenuListProperty =
            DependencyProperty.Register("ContextMenuList", typeof(List<string>), typeof(WebBrowser), new PropertyMetadata(null));

        public List<IWebMessageHandler> MessageHandlers
        {
            get { return (List<IWebMessageHandler>)GetValue(MessageHandlersProperty); }
            set { SetValue(MessageHandlersProperty, value); }
        }
        public static readonly DependencyProperty MessageHandlersProperty =
            DependencyProperty.Register("MessageHandlers", typeof(List<IWebMessageHandler>), typeof(WebBrowser), new PropertyMetadata(null));

        public DefaultBehaviour DefaultInterceptionBehaviour
        {
            get { return (DefaultBehaviour)GetValue(DefaultInterceptionBehaviourProperty); }
            set { SetValue(DefaultInterceptionBehaviourProperty, value); }
        }
        public static readonly DependencyProperty DefaultInterceptionBehaviourProperty =
            DependencyProperty.Register("DefaultInterceptionBehaviour", typeof(DefaultBehaviour), typeof(WebBrowser), new PropertyMetadata(DefaultBehaviour.PassThrough));

        public List<IWebViewRequestInterceptor> RequestInterceptors
        {
            get { return (List<IWebViewRequestInterceptor>)GetValue(RequestInterceptorsProperty); }
            set { SetValue(RequestInterceptorsProperty, value); }
        }
        public static readonly DependencyProperty RequestInterceptorsProperty =
            DependencyProperty.Register("RequestInterceptors", typeof(List<IWebViewRequestInterceptor>), typeof(WebBrowser), new PropertyMetadata(null));

        public List<IWebViewResponseInterceptor> ResponseInterceptors
        {
            get { return (List<IWebViewResponseInterceptor>)GetValue(ResponseInterceptorsProperty); }
            set { SetValue(ResponseInterceptorsProperty, value); }
        }
        public static readonly DependencyProperty ResponseInterceptorsProperty =
            DependencyProperty.Register("ResponseInterceptors", typeof(List<IWebViewResponseInterceptor>), typeof(WebBrowser), new PropertyMetadata(null));

        public List<IWebViewSourceChangedInterceptor> SourceChangedInterceptors
        {
            get { return (List<IWebViewSourceChangedInterceptor>)GetValue(SourceChangedInterceptorsProperty); }
            set { SetValue(SourceChangedInterceptorsProperty, value); }
        }
        public static readonly DependencyProperty SourceChangedInterceptorsProperty =
            DependencyProperty.Register("SourceChangedInterceptors", typeof(List<IWebViewSourceChangedInterceptor>), typeof(WebBrowser), new PropertyMetadata(null));

        public List<IWebViewCertificateErrorInterceptor> ServerCertificateErrorInterceptors
        {
            get { return (List<IWebViewCertificateErrorInterceptor>)GetValue(ServerCertificateErrorInterceptorsProperty); }
            set { SetValue(ServerCertificateErrorInterceptorsProperty, value); }
        }
        public static readonly DependencyProperty ServerCertificateErrorInterceptorsProperty =
            DependencyProperty.Register("ServerCertificateErrorInterceptors", typeof(List<IWebViewCertificateErrorInterceptor>), typeof(WebBrowser), new PropertyMetadata(null));

        public JsonSerializerSettings JsonSerializerSettings
        {
            get { return (JsonSerializerSettings)GetValue(JsonSerializerSettingsProperty); }
            set { SetValue(JsonSerializerSettingsProperty, value); }
        }
        /// <summary>
        /// A serializer is created from this value on each request and message, so a change takes
        /// effect on the next event.
        /// </summary>
        public static readonly DependencyProperty JsonSerializerSettingsProperty =
            DependencyProperty.Register("JsonSerializerSettings", typeof(JsonSerializerSettings), typeof(WebBrowser),
                                        new PropertyMetadata(DefaultJsonSerializerSettings));

        /// <summary>
        /// The url argument selects cookies as a browser request to that URL would see them, and
        /// the first with an exactly equal name is returned. CoreWebView2 must already be
        /// initialized.
        /// </summary>
        public async Task<Cookie> GetCookie(string name, string url)
        {
            CoreWebView2Cookie cookieToGet = (await WebViewControl.CoreWebView2.CookieManager.GetCookiesAsync(url))
                                                                  .Find(c => c.Name == name);
            if (cookieToGet == null){
                return null;
            }

            return cookieToGet.ToSystemNetCookie();
        }

        /// <summary>
        /// The flag is cleared first, so NavigateToString does nothing once the control is
        /// disposed.
        /// </summary>
        public void ShutDownWebView2()
        {
            Dispatcher.Invoke(() =>
            {
                isWebViewLoaded = false;
                WebViewControl.Dispose();
            });
        }

        /// <summary>
        /// Null or empty is ignored, which is how an interceptor's empty result leaves the page
        /// unchanged.
        /// </summary>
        public void ChangeUrl(string url)
        {
            if (string.IsNullOrEmpty(url)){
                return;
            }
            Source = url;
            WebViewControl.Source = new Uri(Source);
        }

        public void NavigateToString(string html)
        {
            if (!isWebViewLoaded || string.IsNullOrEmpty(html)){
                return;
            }
            WebViewControl.NavigateToString(html);
        }

        public async Task ExecuteJavascriptAsync(string script)
        {
            // The script runs on the UI thread, and its result string is discarded.
            await Dispatcher.InvokeAsync(async () => await WebViewControl.ExecuteScriptAsync(script));
        }

        public void AddHostObjectToScript(string name, object rawObject)
        {
            ToAttachObjects.Add(name, rawObject);
        }

        /// <summary>
        /// Items whose Name is not in ContextMenuList are removed from the menu.
        /// </summary>
        private void HandleContextMenuRequested(object sender, CoreWebView2ContextMenuRequestedEventArgs args)
        {
            if (ContextMenuList != null && ContextMenuList.Any()){
                IList<CoreWebView2ContextMenuItem> menuList = args.MenuItems;
                for (int i = 0; i < menuList.Count; i++){
                    if (!ContextMenuList.Contains(menuList[i].Name)){
                        menuList.RemoveAt(i);
                        // RemoveAt shifts later items down, so the index steps back to test the
                        // item that moved in. Example: items [a, b, c] with list {c} remove a,
                        // then b, and keep c.
                        i--;
                    }
                }
            }
        }

        private void HandleServerCertificateError(object sender, CoreWebView2ServerCertificateErrorDetectedEventArgs e)
        {
            CoreWebView2 webView = (CoreWebView2)sender;

            // Matching uses the URI that had the certificate error.
            for (int i = 0; i < ServerCertificateErrorInterceptors.Count; i++){
                // Matching does not stop at the first hit: each matching interceptor builds HTML
                // and is navigated to, in list order.
                var interceptor = ServerCertificateErrorInterceptors[i].Match(new Uri(e.RequestUri));
                if (interceptor != null)
                {
                    X509Certificate2 cert = e.ServerCertificate.ToX509Certificate2();

                    string htmlContent = interceptor.HandleCertificateError(cert.Subject, e.ErrorStatus.ToString());
                    NavigateToString(htmlContent);
                }
            }

        }
        
        /// <summary>
        /// Every matching response interceptor runs, and each may navigate through ChangeUrl.
        /// </summary>
        private void HandleWebResourceResponseReceived(object sender, CoreWebView2WebResourceResponseReceivedEventArgs e)
        {
            // The status code is read up front because the cookie branch calls HandleResponse
            // later, outside this event.
            int statuscode = e.Response.StatusCode;

            CoreWebView2 webView = (CoreWebView2)sender;

            for (int i = 0; i < ResponseInterceptors.Count; i++){
                var interceptor = ResponseInterceptors[i].Match(new Uri(e.Request.Uri), e.Request.Method.AsHttpMethod());
                if (interceptor != null)
                {
                    var settings = interceptor.GetWebViewSettings();
                    if (settings != null){
                        // The cookie lookup is asynchronous; HandleResponse runs only after it
                        // finishes, marshalled back to the UI thread, and reads the result from
                        // its own lookup task.
                        var cookieTask = GetCookie(settings.CookieName, settings.CookieDomain);
                        // CookieDomain is passed to GetCookie as its URL argument.
                        cookieTask
                            .ConfigureAwait(false).GetAwaiter().OnCompleted(() =>
                            {
                                Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    // A faulted or cancelled lookup hands the interceptor a null
                                    // cookie instead of throwing from Result.
                                    string url = interceptor.HandleResponse(statuscode, cookieTask.Status == TaskStatus.RanToCompletion ? cookieTask.Result : null);
                                    this.ChangeUrl(url);
                                }));
                            });
                    }
                    else{
                        // With no settings there is no cookie lookup, and the interceptor answers
                        // at once.
                        string url = interceptor.HandleResponse(statuscode, null);
                        this.ChangeUrl(url);
                    }
                } 
            }
        }

        /// <summary>
        /// Each matching interceptor is told the new URL; if it returns settings, their cookies are
        /// written and the view is sent to RedirectUrl.
        /// </summary>
        private void HandleSourceChanged(object sender, CoreWebView2SourceChangedEventArgs e)
        {

            CoreWebView2 webView = (CoreWebView2)sender;
            for (int i = 0; i < SourceChangedInterceptors.Count; i++){
                var interceptor = SourceChangedInterceptors[i].Match(new Uri(webView.Source));
                if (interceptor != null){
                    interceptor.HandleSourceChanged(webView.Source);
                    var settings = interceptor.GetWebViewSettings();
                    if (settings != null)
                    {
                        addUpdateCookies(settings.CoreWebView2Cookies);
                        // RedirectUrl must be an absolute URI whenever settings are returned here.
                        // Setting Source raises SourceChanged again, which runs this loop for the
                        // new URL.
                        this.WebViewControl.Source = new Uri(settings.RedirectUrl);
                    }
                }
            }
            
        }

        /// <summary>
        /// The deferral keeps WebView2 waiting on the request across the awaits; each path below
        /// completes it once.
        /// </summary>
        private async void HandleWebResourceRequested(object sender, CoreWebView2WebResourceRequestedEventArgs e)
        {
            CoreWebView2Environment environment = this.WebViewControl.CoreWebView2.Environment;
            var deferral = e.GetDeferral();
            JsonSerializer serializer = JsonSerializer.Create(JsonSerializerSettings);
            foreach (var interceptor in this.RequestInterceptors){
                // The match decides only whether to use this interceptor; Handle and the settings
                // are taken from the original object, not from the one Match returns.
                if (interceptor.Match(new Uri(e.Request.Uri), e.Request.Method.AsHttpMethod()) != null){
                    Dictionary<string, string> headers = null;
                    WebResourceRequest request = new WebResourceRequest(e.Request);
                    WebResourceResponse response = await interceptor.Handle(request, serializer);

                    // An interceptor whose Handle returned null still has its settings applied
                    // here; its cookies are written, and then the next interceptor is tried.
                    var settings = getSettingsFromInterceptor(interceptor);
                    if (settings!= null){
                        addUpdateCookies(settings.CoreWebView2Cookies);
                        // A redirect wins over any response: the request is released without one,
                        // WebView2 carries it out normally, and the view navigates to RedirectUrl.
                        if (!string.IsNullOrEmpty(settings.RedirectUrl?.Trim()))
                        {
                            this.WebViewControl.Source = new Uri(settings.RedirectUrl);
                            deferral.Complete();
                            return;
                        }
                        // GetCoreWebView2Headers empties the stored headers, so they reach only
                        // this one response.
                        headers = settings.GetCoreWebView2Headers();
                    }

                    if (response != null){
                        e.Response = response.ToCoreWebView2Response(environment, headers);
                        deferral.Complete();
                        return;
                    }
                }
            }

            // Reached when no interceptor matched or none produced a response or redirect.
            switch (DefaultInterceptionBehaviour){
                case DefaultBehaviour.NotFound:
                    e.Response = WebResourceResponse.Create(HttpStatusCode.NotFound)
                                                    .ToCoreWebView2Response(environment, null);
                    deferral.Complete();
                    break;
                // A completed deferral with no Response set lets WebView2 fetch the resource
                // itself.
                case DefaultBehaviour.PassThrough:
                    deferral.Complete();
                    break;
            }
        }

        /// <summary>
        /// Focus is withheld while a navigation runs and handed back to the WebView once it
        /// finishes.
        /// </summary>
        private void HandleNavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            WebViewControl.Focusable = true;
            WebViewControl.Focus();
        }

        private void HandleNavigationStarting(object sender, CoreWebView2NavigationStartingEventArgs e)
        {
            WebViewControl.Focusable = false;
        }

        private void HandleWebMessageReceived(object sender, CoreWebView2WebMessageReceivedEventArgs e)
        {
            JsonSerializer serializer = JsonSerializer.Create(JsonSerializerSettings);
            // A message that is not a JSON object, such as a bare string, gives null here and is
            // ignored.
            JObject jsonObject = serializer.Deserialize(new JsonTextReader(new StringReader(e.WebMessageAsJson))) as
                                     JObject;

            if (jsonObject == null || jsonObject.ContainsKey(WebMessageEventDiscriminatorField) == false){
                return;
            }

            string eventName = jsonObject[WebMessageEventDiscriminatorField].ToString();

            // Only the first handler with this event name runs. A missing "data" key gives a null
            // message.
            foreach (var messageHandler in MessageHandlers){
                if (messageHandler.EventName == eventName){
                    object message = jsonObject[WebMessagePayloadField]?.ToObject(messageHandler.Type, serializer);
                    messageHandler.Handle(message);
                    break;
                }
            }
        }

        private bool isWebViewLoaded = false;
        /// <summary>
        /// NotImplementedException counts as "no settings"; any other exception reaches the request
        /// handler.
        /// </summary>
        private Webview2Settings getSettingsFromInterceptor(IWebViewRequestInterceptor interceptor){
            try
            {
                return interceptor.GetWebViewSettings();
            }
            catch (NotImplementedException)
            {
                return null;
            }
        }

        /// <summary>
        /// The list comes from the getter-only, initialized CoreWebView2Cookies, so it is never
        /// null. Nothing empties it, so the same cookies are written again on each match.
        /// </summary>
        private void addUpdateCookies(List<CookieProps> cookiePropsList)
        {
            foreach(var cookie in cookiePropsList) {
                CoreWebView2Cookie cookieToAdd = WebViewControl.CoreWebView2.CookieManager.CreateCookie(cookie.Name, cookie.Value, cookie.Domain, cookie.Path);
                cookieToAdd.Expires = cookie.ExpiryDate;
                cookieToAdd.IsSecure = cookie.IsSecure;
                // A cookie with the same name, domain and path replaces the stored one; otherwise
                // a new cookie is added.
                WebViewControl.CoreWebView2.CookieManager.AddOrUpdateCookie(cookieToAdd);
            }
        }

    }
}
