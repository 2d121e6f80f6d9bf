using Microsoft.Practices.Prism.Regions;

namespace TalraLio.Module.Tasks.View
{
    /// <summary>
    /// The search button of the toolbar region; TasksModule injects ISearchToolbarViewModel as its
    /// DataContext.
    /// </summary>
    [ViewSortHint("050")]
    public partial class SearchToolbarView
    {
        public SearchToolbarView()
        {
            InitializeComponent();
        }
    }
}
