/*
 * Contract for showing one toast described by a notification view model.
 */
using TalraLio.Client.Common.Infrastructure.Interaction.Models;

namespace TalraLio.Client.Module.ToastNotification.Interfaces
{
	public interface IToastNotificationHandler
	{
		void ShowToast(IToastNotification viewModel);
	}
}
