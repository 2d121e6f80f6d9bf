/*
 * Prism module that sets up toast display when the module loads. Initialize merges the toast
 * resource dictionary into the application resources and takes the notification service from those
 * resources. It registers that service and a single shared ToastNotificationHandler in Unity, then
 * resolves the handler so its constructor subscribes to toast requests.
 */
using TalraLio.Client.Common.Infrastructure.Interaction.Models;
using TalraLio.Client.Module.ToastNotification.Handler;
using DevExpress.Mvvm;
using Microsoft.Practices.Prism.Modularity;
using Unity; using Unity.Lifetime;
using ToastNotificationActivity = TalraLio.Client.Common.Infrastructure.Interaction.Models.ToastNotification;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using Microsoft.Practices.Prism.PubSubEvents;
using TalraLio.Client.API.Model;
using TalraLio.Client.Common.Infrastructure;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Module.ToastNotification.Interfaces;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace TalraLio.Client.Module.ToastNotification
{
	[ExcludeFromCodeCoverage]
	[Module(ModuleName = "ToastNotificationModule")]
	public class ToastNotificationModule : IModule
	{
		private readonly IUnityContainer _unityContainer;
		private IToastNotificationHandler _toastNotificationHandler;

		public ToastNotificationModule(IUnityContainer unityContainer)
		{
			_unityContainer = unityContainer;
		}

		public void Initialize()
		{
			// Add Toast UI template Resource
			Uri source = new Uri("pack://application:,,,/TalraLio.Client.Module.ToastNotification;component/View/ToastNotificationResources.xaml", UriKind.RelativeOrAbsolute);
			// The merge comes before the resource lookup below so that the lookup also searches
			// the newly merged dictionary.
			Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = source });

			// The cast throws InvalidCastException if the resource exists but is not an
			// INotificationService.
			INotificationService notificationService = (INotificationService)Application.Current.Resources["DevExpressNotificationService"];

			_unityContainer.RegisterInstance(notificationService);
			_unityContainer.RegisterType<IToastNotificationHandler, ToastNotificationHandler>(new ContainerControlledLifetimeManager());
			// Resolving needs the service registration above; the field holds the one shared
			// instance.
			_toastNotificationHandler = _unityContainer.Resolve<IToastNotificationHandler>();
		}
	}
}
