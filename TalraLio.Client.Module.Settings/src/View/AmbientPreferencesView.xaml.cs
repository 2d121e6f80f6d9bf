/*
 * Code-behind for the ambient preferences page; its sort hint "200" orders it among the views in
 * the preferences region.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using Microsoft.Practices.Prism.Regions;

namespace TalraLio.Client.Module.Settings.View
{
    /// <summary>
    /// Interaction logic for AmbientPreferencesView.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    [ViewSortHint("200")]
    public partial class AmbientPreferencesView : UserControl
    {
        public AmbientPreferencesView()
        {
            InitializeComponent();
        }
    }
}
