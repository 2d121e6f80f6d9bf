/*
 * Login window hosting a WebView2 browser driven by the login view model. The constructor hooks
 * the loading interceptor and opens a local loading page. Initialise adds the given interceptors,
 * sets the view model as DataContext and subscribes to its URL and script events; Uninitialise
 * removes those subscriptions and shuts the browser down. Navigation and script calls are
 * marshalled onto the window's dispatcher.
 */
using TalraLio.Client.Module.Login.ViewModel;
using TalraLio.Shared.WebBrowserControl;
using System;

namespace TalraLio.Client.Module.Login.View
{
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public partial class LoginView : DevExpress.Xpf.Core.DXWindow, ILoginView
    {
        public LoginView()
        {
            InitializeComponent();
            (WebView2Browser.RequestInterceptors[0] as LoadingLoginInterceptor).ShowMessage += LoginLoadingInterceptor_ShowMessage;
            WebView2Browser.Source = "http://talralio.client.loading/index.html";           
        }

        /// <summary>
        /// This casts DataContext, so it relies on Initialise having set the view model before any
        /// message is raised.
        /// </summary>
        private void LoginLoadingInterceptor_ShowMessage(object sender, EventArgs e)
        {
            ExecuteScript(((ILoginViewModel)DataContext).GetScriptMessgeCurrentState());
        }
        
        public void Initialise(ILoginViewModel viewModel, ILoginInterceptorBase interceptor, ILoginCertificateInterceptorBase certificateErrorInterceptor, string whitelistedUrl = null)
        {           
            WebView2Browser.RequestInterceptors.Add(interceptor);
            WebView2Browser.ServerCertificateErrorInterceptors.Add(certificateErrorInterceptor);

            this.DataContext = viewModel;

            // Only a non-empty URL replaces the browser's identity server URL.
            if (!String.IsNullOrEmpty(whitelistedUrl))
            {
                WebView2Browser.IdentityServerUrl = whitelistedUrl;
            }

            ((ILoginViewModel)DataContext).UrlChanged += WebView2Browser_UrlChanged;
            ((ILoginViewModel)DataContext).JSInjected += WebView2Browser_JSInjected;            
        }
        /// <summary>
        /// Must be paired with Initialise, since it unsubscribes from the view model held in
        /// DataContext.
        /// </summary>
        public void Uninitialise()
        {
            ((ILoginViewModel)DataContext).UrlChanged -= WebView2Browser_UrlChanged;
            ((ILoginViewModel)DataContext).JSInjected -= WebView2Browser_JSInjected;

            WebView2Browser.ShutDownWebView2();
        }

        private void WebView2Browser_UrlChanged(object sender, string url)
        {
            Dispatcher.InvokeAsync(() =>
            {
                // The browser navigates only when the URL differs from its current source, so
                // repeated notices for the same page do not reload it.
                if(url != WebView2Browser.Source)
                {                    
                    WebView2Browser.ChangeUrl(url);
                }
            }); 
        }

        private void WebView2Browser_JSInjected(object sender, string script)
        {
            ExecuteScript(script);                        
        }

        private void ExecuteScript(string script)
        {
            // Null or empty scripts are skipped. Dispatcher.Invoke blocks the caller until the
            // script call has started on the UI thread, but the script's own completion is not
            // awaited.
            if (!String.IsNullOrEmpty(script))
            {
                Dispatcher.Invoke(() => { WebView2Browser.ExecuteJavascriptAsync(script); });
            }
        }

        /// <summary>
        /// These explicit interface members forward to the window's own methods, so the view model
        /// can drive the window through ILoginView alone.
        /// </summary>
        void ILoginView.Show() => base.Show();

        bool ILoginView.Activate() => base.Activate();

        bool? ILoginView.ShowDialog() => base.ShowDialog();

        void ILoginView.Hide() => base.Hide();

        void ILoginView.Close() => base.Close();
    }
}
