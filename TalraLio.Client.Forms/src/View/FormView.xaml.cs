/*
 * Code-behind for the form view; Unity creates it through the parameterless constructor marked
 * InjectionConstructor, while the other constructor also assigns the given view model as
 * DataContext.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using TalraLio.Client.Forms.Interfaces;
using Unity;

namespace TalraLio.Client.Forms.View
{
    /// <summary>
    /// Interaction logic for FormView.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class FormView
    {
        [InjectionConstructor]
        public FormView()
        {
            InitializeComponent();
        }

        public FormView(IFormViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
