using TalraLio.Shared.WebBrowserControl;

namespace TalraLio.Client.Module.Login
{
    /// <summary>
    /// Request interceptor that the login view adds to its browser; it catches the sign-in redirect.
    /// </summary>
    public interface ILoginInterceptorBase : IWebViewRequestInterceptor
    {
    }
}
