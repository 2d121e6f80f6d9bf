/*
 * Code-behind for the device selection view, which uses its injected view model as DataContext and
 * passes it the devices and checkbox flag from navigation parameters. Once loaded inside a window,
 * it connects the view model's close request to that window's Close. It also lets ConfirmClose
 * veto any close by cancelling the Closing event, and it detaches both handlers only when the
 * close goes ahead. Opening the control-devices combo box, or pressing Up or Down in it, hides the
 * view model's warning.
 */
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Devices.Models;
using TalraLio.Client.Module.Devices.Model;
using TalraLio.Client.Module.Devices.ViewModel;
using Microsoft.Practices.Prism.Regions;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TalraLio.Client.Module.Devices.View
{
    public partial class DeviceSelectionView : UserControl, IDeviceSelectionView, INavigationAware
    {
        public DeviceSelectionView(IDeviceSelectionViewModel deviceSelectionViewModel)
        {
            this.InitializeComponent();
            // DataContext is set here, before Loaded fires, because every handler below casts it
            // to the view model.
            DataContext = deviceSelectionViewModel;
            Loaded += this.DeviceSelectionViewLoaded;
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            // With the as cast, a missing or non-list value becomes null and is passed to
            // Initialise as null. The bool below uses a hard cast instead, so a value of another
            // type throws.
            var devicesToSelect = navigationContext.Parameters[NavigationParametersKeys.Devices] as IList<DeviceModel>;
            var showCheckbox = (bool)navigationContext.Parameters[NavigationParametersKeys.ShowCheckbox];
            ((IDeviceSelectionViewModel) DataContext).Initialise(devicesToSelect, showCheckbox);
        }

        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            // Returning true makes Prism reuse this view instance for every navigation to it, so
            // OnNavigatedTo re-initialises the same view model.
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }

        private void DeviceSelectionViewLoaded(object sender, RoutedEventArgs args)
        {
            // If the view is not hosted in a Window, nothing is wired and the view model's close
            // requests have no effect.
            var window = Window.GetWindow(this);

            if (DataContext is ICloseable && window != null)
            {
                (DataContext as ICloseable).RequestClose += window.Close;
                // Closing is used because it can be cancelled. A close started by RequestClose
                // goes through Window.Close, so it is confirmed here too.
                window.Closing += this.WindowClosing;
            }
        }

        private void WindowClosing(object sender, CancelEventArgs e)
        {
            // When ConfirmClose returns true, the close proceeds and the handlers are removed.
            // When it returns false, the window stays open with its handlers still attached.
            var result = ((IDeviceSelectionViewModel)DataContext).ConfirmClose();

            if (result)
            {
                var window = (Window) sender;
                if (DataContext is ICloseable && window != null)
                {
                    (DataContext as ICloseable).RequestClose -= window.Close;
                    // Unhooking stops the view model from keeping a delegate to the closed window,
                    // so later close requests do not reach it.
                    window.Closing -= this.WindowClosing;
                }
            }
            else
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Opening the list counts as the user seeing the choices, so the warning is cleared.
        /// </summary>
        private void ControlDevices_ComboBoxEdit_OnPopupOpened(object sender, RoutedEventArgs e)
        {
            ((IDeviceSelectionViewModel)this.DataContext).ShowControlDevicesWarning = false;
        }

        private void ControlDevices_ComboBoxEdit_OnKeyPressed(object sender, KeyEventArgs e)
        {
            // Only arrow keys clear the warning, since they change the selection without opening
            // the popup.
            if (e.Key == Key.Up || e.Key == Key.Down)
            {
                ((IDeviceSelectionViewModel)this.DataContext).ShowControlDevicesWarning = false;
            }
        }
    }
}
