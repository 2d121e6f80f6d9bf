namespace TalraLio.Client.Module.Devices.Helpers
{
    using System;
    using System.Collections.Generic;
    using TalraLio.Client.Devices.Models;
    using TalraLio.Client.Module.Devices.Model;
    using Microsoft.Practices.Prism.Regions;

    /// <summary>
    /// Concrete implementation of <see cref="INavigationParametersFactory"/>.
    /// </summary>
    public class NavigationParametersFactory : INavigationParametersFactory
    {
        /// <summary>
        /// Creates the <see cref="NavigationParameters"/> for navigating to the device selection view.
        /// </summary>
        /// <param name="devices">The devices detected.</param>
        /// <returns>The <see cref="NavigationParameters"/> instance.</returns>
        /// <exception cref="System.ArgumentNullException">Thrown when the 'devices' parameter is null.</exception>
        public NavigationParameters CreateDeviceParameters(IList<DeviceModel> devices)
        {
            if (devices == null)
            {
                // A null list is rejected; an empty list is allowed and reaches the view.
                throw new ArgumentNullException(nameof(devices));
            }

            var navigationParameters = new NavigationParameters();
            navigationParameters.Add(NavigationParametersKeys.Devices, devices);
            // The checkbox is shown only when listing detected devices.
            navigationParameters.Add(NavigationParametersKeys.ShowCheckbox, true);
            return navigationParameters;
        }

        /// <summary>
        /// Creates the <see cref="NavigationParameters"/> for navigating to the device selection view
        /// when no devices are detected.
        /// </summary>
        /// <returns>The <see cref="NavigationParameters"/> instance.</returns>
        public NavigationParameters CreateAudioErrorParameters()
        {
            var navigationParameters = new NavigationParameters();
            // An empty list, not null, so the view can use the same key without null checks.
            navigationParameters.Add(NavigationParametersKeys.Devices, new List<DeviceModel>());
            navigationParameters.Add(NavigationParametersKeys.ShowCheckbox, false);
            return navigationParameters;
        }
    }
}
