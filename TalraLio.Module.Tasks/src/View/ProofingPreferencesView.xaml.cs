/*
 * Code-behind for the proofing preferences view, which Prism orders among region views by its sort
 * hint "450".
 */
using Microsoft.Practices.Prism.Regions;

namespace TalraLio.Module.Tasks.View
{
    /// <summary>
    /// Interaction logic for ProofingPreferencesView.xaml
    /// </summary>
    [ViewSortHint("450")]
    public partial class ProofingPreferencesView
    {
        public ProofingPreferencesView()
        {
            InitializeComponent();
        }
    }
}
