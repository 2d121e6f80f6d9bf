using System.Diagnostics.CodeAnalysis;
using TalraLio.Client.Forms.Interfaces;

namespace TalraLio.Client.Forms.View.DesignerView
{
    /// <summary>
    /// Interaction logic for FormView.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class FormView
    {
        
        /// <summary>
        /// Initializes a new instance of the <see cref="FormView" /> class.
        /// </summary>
        [Unity.InjectionConstructor]
        public FormView()
        {
            // Unity builds the view through this constructor because of InjectionConstructor, so a
            // container-built view gets no view model here and needs its DataContext from
            // elsewhere.
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FormView" /> class.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        public FormView(IFormViewModel viewModel)
        {
            // For callers that create the view themselves. The container does not use this
            // constructor.
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
