/*
 * Hosts the settings screen and can serve as interaction-request content. On construction it loads
 * its XAML and may disable the automation-events helper based on an app setting. It then attaches
 * the region manager so regions declared inside it register there, and takes its view model from
 * the service locator. Once loaded inside a window, a close request from the view model closes
 * that window, and the link is removed when the window closes.
 */
using System;
using TalraLio.Client.Module.Settings.ViewModel;
using DevExpress.Xpf.Core;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using Microsoft.Practices.Prism.Regions;
using CommonServiceLocator;
using System.Configuration;
using System.Windows;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Common.Infrastructure.Helpers;
using System.Windows.Controls;

namespace TalraLio.Client.Module.Settings.View
{
	/// <summary>
	/// Interaction logic for SettingsShell.xaml
	/// </summary>
	public partial class SettingsShell : UserControl, ISettingsShell, IInteractionRequestAware
	{
		private const string EventsHelperAppSetting = "EnableClearAutomationEventsHelper";

		public SettingsShell(IRegionManager regionManager)
		{
			InitializeComponent();
			SetAutomationEventsHelper();
			// Attaches the region manager to this control so the regions defined in its XAML are
			// registered with that manager.
			RegionManager.SetRegionManager(this, regionManager);

			// The shell view model is registered as a single shared instance, so every shell built
			// this way gets the same view model object.
			DataContext = ServiceLocator.Current.GetInstance<ISettingsShellViewModel>();

			Loaded += SettingShellLoaded;
		}

		/// <summary>
		/// Waits for Loaded because the hosting window is only reachable once the control is in the
		/// visual tree. If GetWindow returns null or the view model is not ICloseable, nothing is
		/// hooked up.
		/// </summary>
		private void SettingShellLoaded(object sender, RoutedEventArgs e)
		{
			Window window = Window.GetWindow(this);

            if (this.DataContext is ICloseable && window != null)
			{
                (this.DataContext as ICloseable).RequestClose += window.Close;
				window.Closed += WindowClosing;
			}
		}

		/// <summary>
		/// Undoes both subscriptions when the window closes. The view model is shared, so otherwise
		/// its RequestClose would keep referring to this closed window.
		/// </summary>
		private void WindowClosing(object sender, EventArgs e)
		{
			var window = (Window)sender;

			if (DataContext is ICloseable && window != null)
			{
                (this.DataContext as ICloseable).RequestClose -= window.Close;

				window.Closed -= WindowClosing;
			}
		}

        /// <summary>
        /// Only the value "false" (case-insensitive) disables the helper. A missing or empty
        /// setting, or any other value such as "no", leaves IsEnabled unchanged.
        /// </summary>
        private void SetAutomationEventsHelper()
        {
            var eventsHelperAppSettingValue = ConfigurationManager.AppSettings[EventsHelperAppSetting];
            if (string.IsNullOrEmpty(eventsHelperAppSettingValue))
            {
                return;
            }

            if (bool.FalseString.Equals(eventsHelperAppSettingValue, StringComparison.InvariantCultureIgnoreCase))
            {
                ClearAutomationEventsHelper.IsEnabled = false;
            }
        }

        #region IInteractionRequestAware Members

		/// <summary>
		/// Set by the interaction-request host that shows this control; this class does not read
		/// either property.
		/// </summary>
		public Action FinishInteraction { get; set; }
		public INotification Notification { get; set; }
		#endregion
	}
}
