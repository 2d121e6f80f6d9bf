/*
 * Loads its XAML only. The ViewSortHint of 100 orders it among the views in the settings
 * navigation region.
 */
using Microsoft.Practices.Prism.Regions;

namespace TalraLio.Client.Module.Recorder.View
{
    /// <summary>
    /// Interaction logic for RecorderSettingsNavigationView.xaml
    /// </summary>
    [ViewSortHint("100")]
    public partial class RecorderSettingsNavigationView
    {
        public RecorderSettingsNavigationView()
        {
            InitializeComponent();
        }
    }
}
