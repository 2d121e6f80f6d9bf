/*
 * Creates view models for a first login or a re-login, optionally using an external browser.
 */
using TalraLio.Client.Module.Login.ViewModel;

namespace TalraLio.Client.Module.Login
{
	public interface ILoginViewModelFactory
	{
		ILoginViewModel CreateLoginViewModel(bool useExternalBrowser);
		ILoginViewModel CreateReLoginViewModel(bool useExternalBrowser);
	}
}
