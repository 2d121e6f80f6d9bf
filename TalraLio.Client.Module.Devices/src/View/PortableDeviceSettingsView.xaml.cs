/*
 * Code-behind for the portable device settings view, which takes its view model through
 * constructor injection and sets it as DataContext before building the XAML.
 */
using TalraLio.Client.Module.Devices.Interfaces;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace TalraLio.Client.Module.Devices.View
{
    [ExcludeFromCodeCoverage]
    public partial class PortableDeviceSettingsView : UserControl
    {
        public PortableDeviceSettingsView(IPortableDeviceSettingsViewModel vm)
        {
            this.DataContext = vm;
            this.InitializeComponent();
        }
    }
}
