/*
 * Shows toasts requested through ToastNotificationRequestEvent using the injected notification
 * service. Once each toast closes, runs its Callback or OnDismiss on the calling thread's context.
 */
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interaction.Models;
using TalraLio.Client.Module.ToastNotification.Interfaces;
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI;
using Microsoft.Practices.Prism.PubSubEvents;
using System;
using System.Threading.Tasks;

namespace TalraLio.Client.Module.ToastNotification.Handler
{

	public class ToastNotificationHandler : IToastNotificationHandler
	{
		private readonly INotificationService _service;

		public ToastNotificationHandler(IEventAggregator eventAggregator, IThreadOptionProvider threadOptionProvider, INotificationService notificationService)
		{
			_service = notificationService;
			// The final true keeps a strong reference to this handler, so the subscription lives
			// on without another owner.
			eventAggregator.GetEvent<ToastNotificationRequestEvent>().Subscribe(ShowToast, threadOptionProvider.UserInterface, true);
		}

		public void ShowToast(IToastNotification viewModel)
		{
			if (_service is NotificationService notificationService)
			{
				notificationService.CustomNotificationPosition = viewModel.NotificationPosition;
			}

			_service.CreateCustomNotification(viewModel)
					.ShowAsync()
					.ContinueWith(x => OnNotificationShown(x.Result, viewModel), TaskScheduler.FromCurrentSynchronizationContext());
		}

		private void OnNotificationShown(NotificationResult result, IToastNotification action)
		{
			try
			{
				// perform action for Notification View 
				if (result == NotificationResult.Activated)
				{
					action.Callback?.Invoke();
				}
				else
				{
					// Every result other than Activated runs OnDismiss.
					action.OnDismiss?.Invoke();
				}
			}
			catch (AggregateException)
			{
			}
		}

	}
}
