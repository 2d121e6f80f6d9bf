using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using TalraLio.Client.Forms.Attributes;

namespace TalraLio.Client.Forms.View.DesignerView
{
    /// <summary>
    /// Interaction logic for SearchProfilingFieldDesignerView.xaml
    /// </summary>
    [SingleInstanceOnly]
    [ExcludeFromCodeCoverage]
    public partial class SearchProfilingFieldDesignerView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SearchProfilingFieldDesignerView"/> class.
        /// </summary>
        public SearchProfilingFieldDesignerView()
        {
            // The markup declares no controls. This view differs from its siblings only in
            // carrying SingleInstanceOnly.
            InitializeComponent();
        }
    }
}
