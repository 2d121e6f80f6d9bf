/*
 * Turns every certificate error into an HTML error page. The pattern .* matches any URI, and the
 * returned page text embeds the certificate subject and error status in the localized
 * CertificateError message.
 */
using System.Web;
using TalraLio.Client.AddIns.Attachments.iManage.UI.Utility;
using TalraLio.Shared.WebBrowserControl;

namespace TalraLio.Client.AddIns.Attachments.iManage.UI
{
    using TalraLio.Client.AddIns.Attachments.iManage.UI.Properties;

    internal class ImanageCertificateErrorInterceptor : CertificateErrorInterceptorBase
    {
      public override string UriMatch { get; set; } = ".*";

      public override string HandleCertificateError(string certificateSubject, string errorStatus)
      {
          var errWebPageGenerator = new WebView2ErrorPageGenerator();
          // A new generator is created per call; the subject fills the first placeholder of the
          // format string and the status the second.
          return errWebPageGenerator.LoadErrorPage(string.Format(Resources.CertificateError, certificateSubject, errorStatus));
      }
  }
}
