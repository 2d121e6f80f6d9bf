/*
 * Code-behind for the settings navigation view, which only loads its XAML; its sort hint is "500".
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using Microsoft.Practices.Prism.Regions;

namespace TalraLio.Client.Module.Settings.View
{
    /// <summary>
    /// Interaction logic for SettingsNavigationView.xaml
    /// </summary>
    [ViewSortHint("500")]
    public partial class SettingsNavigationView : UserControl
    {
        public SettingsNavigationView()
        {
            InitializeComponent();
        }
    }
}
