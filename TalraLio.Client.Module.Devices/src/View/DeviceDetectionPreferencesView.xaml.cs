/*
 * Code-behind for the device detection preferences view; its sort hint of 400 orders it within its
 * region.
 */
using Microsoft.Practices.Prism.Regions;
using System.Windows.Controls;

namespace TalraLio.Client.Module.Devices.View
{
    [ViewSortHint("400")]
    public partial class DeviceDetectionPreferencesView : UserControl
    {
        public DeviceDetectionPreferencesView()
        {
            this.InitializeComponent();
        }
    }
}
