/*
 * Code-behind for the settings toolbar view; sort hint "800" orders it among the other views in
 * the toolbar region.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using Microsoft.Practices.Prism.Regions;

namespace TalraLio.Client.Module.Settings.View
{
    /// <summary>
    /// Interaction logic for SettingsToolbarView.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    [ViewSortHint("800")]
    public partial class SettingsToolbarView : UserControl
    {
        public SettingsToolbarView()
        {
            this.InitializeComponent();
        }
    }
}
