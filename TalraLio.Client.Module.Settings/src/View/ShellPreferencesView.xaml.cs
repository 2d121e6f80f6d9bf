/*
 * Code-behind for the window preferences page; sort hint "100" places it first in the preferences
 * region.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using Microsoft.Practices.Prism.Regions;

namespace TalraLio.Client.Module.Settings.View
{
    /// <summary>
    /// Interaction logic for ShellPreferencesView.xaml
    /// </summary>
    [ViewSortHint("100")]
    [ExcludeFromCodeCoverage]
    public partial class ShellPreferencesView : UserControl
    {
        public ShellPreferencesView()
        {
            InitializeComponent();
        }
    }
}
