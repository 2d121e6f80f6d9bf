using Microsoft.Practices.Prism.Regions;
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Module.Tasks.View
{
    /// <summary>
    /// Interaction logic for ManageFormTemplatesSettingsNavigationView.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    [ViewSortHint("400")]
    public partial class ManageFormTemplatesSettingsNavigationView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ManageFormTemplatesSettingsNavigationView" /> class.
        /// </summary>
        public ManageFormTemplatesSettingsNavigationView()
        {
            // Prism orders views in a region by comparing ViewSortHint as strings. "400" sorts
            // after "100", but "1000" would sort before "400".
            InitializeComponent();
        }
    }
}
