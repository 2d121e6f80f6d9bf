/*
 * Code-behind for the placeholder icon view that IconHelper renders off-screen; the constructor
 * loads the XAML and sets the supplied view model as the DataContext for its bindings.
 */
using System.Windows.Controls;
using TalraLio.Client.Common.UI.AttachmentsIconHelper.ViewModel;

namespace TalraLio.Client.Common.UI.AttachmentsIconHelper.View
{
    /// <summary>
    /// Interaction logic for DefaultIconView.xaml
    /// </summary>
    public partial class DefaultIconView : UserControl
    {
        public DefaultIconView(DefaultIconViewModel viewModel)
        {
            InitializeComponent();
            this.DataContext = viewModel;
        }
    }
}
