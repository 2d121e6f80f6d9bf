using TalraLio.Module.Tasks.ViewModel;

namespace TalraLio.Module.Tasks.View
{
    /// <summary>
    /// The task search page, a navigation target registered by its full name; shows its view
    /// model's current address.
    /// </summary>
    public partial class SearchGridView
    {
        public SearchGridView(ISearchGridViewModel viewModel)
        {
            DataContext = viewModel;
            InitializeComponent();
        }
    }
}
