/*
 * A settings view with no logic beyond loading its XAML; Prism's sort hint "200" orders it among
 * the views in its region.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using Microsoft.Practices.Prism.Regions;

namespace TalraLio.Now.Module.Pebble.View.Settings
{
    /// <summary>
    /// Interaction logic for OptionsPreferencesView.xaml
    /// </summary>
    [ViewSortHint("200"), ExcludeFromCodeCoverage]
    public partial class OptionsPreferencesView : UserControl
    {
        public OptionsPreferencesView()
        {
            InitializeComponent();
        }
    }
}
