/*
 * Code-behind for the language preferences page; sort hint "500" puts it after pages with lower
 * hints in its region.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using Microsoft.Practices.Prism.Regions;

namespace TalraLio.Client.Module.Settings.View
{
    /// <summary>
    /// Interaction logic for LanguagePreferencesView.xaml
    /// </summary>
    [ViewSortHint("500")]
    public partial class LanguagePreferencesView : UserControl
    {
        public LanguagePreferencesView()
        {
            InitializeComponent();
        }
    }
}
