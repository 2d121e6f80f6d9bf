/*
 * View model bound to the login window: Url and UrlChanged tell the browser where to navigate,
 * JSInjected carries a string to the view, and it exposes logon, logout, version strings and the
 * interceptors.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace TalraLio.Client.Module.Login.ViewModel
{
	public interface ILoginViewModel
	{
		event EventHandler<string> UrlChanged;
		event EventHandler<string> JSInjected;
		string Url { get; }
		string ClientVersion { get; }
		string FullClientVersion { get; }
		string CurrentYear { get; }
		void Logon();
		void LogonWithHint(string userName);
		ICommand ClosingCommand { get; }
		ILoginInterceptorBase LoginInterceptor { get; }
		ILoginCertificateInterceptorBase LoginCertificateInterceptorBase { get; }

		Task LogoutAsync(string authorityUrl);

	    string GetScriptMessgeCurrentState();
	}
}
