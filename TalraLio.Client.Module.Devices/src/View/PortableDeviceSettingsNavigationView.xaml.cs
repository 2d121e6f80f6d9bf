/*
 * Code-behind for the portable device settings navigation view; the sort hint of 300 orders it
 * among its region's views.
 */
using Microsoft.Practices.Prism.Regions;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace TalraLio.Client.Module.Devices.View
{
    [ViewSortHint("300")]
    [ExcludeFromCodeCoverage]
    public partial class PortableDeviceSettingsNavigationView : UserControl
    {
        public PortableDeviceSettingsNavigationView()
        {
            this.InitializeComponent();
        }
    }
}
