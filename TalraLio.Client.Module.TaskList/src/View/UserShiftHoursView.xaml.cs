/*
 * Builds a WPF control from its XAML, then makes the view model passed to its constructor its data
 * context.
 */
using TalraLio.Client.Module.TaskList.ViewModel;
using System.Windows.Controls;

namespace TalraLio.Client.Module.TaskList.View
{
    public partial class UserShiftHoursView : UserControl
    {
        public UserShiftHoursView( IUserShiftHoursViewModel viewModel )
        {
            InitializeComponent();

            // Bindings in the XAML without their own source resolve against this view model.
            DataContext = viewModel;
        }
    }
}
