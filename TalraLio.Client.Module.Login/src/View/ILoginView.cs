/*
 * Login window: Initialise wires in the view model, the request and certificate interceptors and
 * an optional whitelisted URL, Uninitialise undoes this, and the other members show, hide or close
 * the window.
 */
using TalraLio.Client.Module.Login.ViewModel;

namespace TalraLio.Client.Module.Login.View
{
    public interface ILoginView
    {
        void Initialise(ILoginViewModel viewModel, ILoginInterceptorBase interceptor, ILoginCertificateInterceptorBase certificateErrorInterceptor, string whitelistedUrl = null);
        void Uninitialise();
        void Show();
        bool Activate();
        bool? ShowDialog();
        void Hide();
        void Close();
    }
}
