/*
 * Raises an event for each certificate error on URIs that match a regular expression, then tells
 * the caller to carry on.
 */
using System;
using System.Text.RegularExpressions;
using TalraLio.Shared.WebBrowserControl;
using JetBrains.Annotations;

namespace TalraLio.Client.Module.Login
{
    [UsedImplicitly]
    public class LoginCertifateInterceptor : ILoginCertificateInterceptorBase
    {
        /// <summary>
        /// The default pattern matches any URI, so Match returns this instance for every address
        /// until UriMatch is changed.
        /// </summary>
        public string UriMatch { get; set; } = ".*";

        public event EventHandler<CertificateErrorEventArgs>? CertificateErrorEventHandler;

        public string HandleCertificateError(string certificateSubject, string errorStatus)
        {
            CertificateErrorEventHandler?.Invoke(this, new CertificateErrorEventArgs { CertificateSubject = certificateSubject, ErrorStatus = errorStatus });

            //Return empty string to notify error has been caught and that it should proceed regardless
            return "";
        }

        public IWebViewCertificateErrorInterceptor? Match(Uri uriToMatch)
        {
            // Tests the whole URI string, scheme included. The pattern is not anchored, so a match
            // anywhere in the string counts.
            return Regex.IsMatch(uriToMatch.ToString(), UriMatch) ? this : null;
        }
    }

    public class CertificateErrorEventArgs
        : EventArgs
    {
        public string? CertificateSubject { get; set; }
        public string? ErrorStatus { get; set; }
    }
}
