/*
 * Web view certificate-error interceptor that also raises an event carrying the error details to
 * its subscribers.
 */
using System;
using TalraLio.Shared.WebBrowserControl;

namespace TalraLio.Client.Module.Login
{
    public interface ILoginCertificateInterceptorBase : IWebViewCertificateErrorInterceptor
    {
        event EventHandler<CertificateErrorEventArgs> CertificateErrorEventHandler;
    }
}
