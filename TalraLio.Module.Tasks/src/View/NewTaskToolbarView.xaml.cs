/*
 * Code-behind for the new-task toolbar view, which Prism orders among region views by its sort
 * hint "100".
 */
using Microsoft.Practices.Prism.Regions;

namespace TalraLio.Module.Tasks.View
{
    /// <summary>
    /// Interaction logic for NewTaskToolbarView.xaml
    /// </summary>
    [ViewSortHint("100")]
    public partial class NewTaskToolbarView
    {
        public NewTaskToolbarView()
        {
            InitializeComponent();
        }
    }
}
