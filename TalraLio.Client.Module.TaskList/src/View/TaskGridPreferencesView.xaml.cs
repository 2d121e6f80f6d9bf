/*
 * Code-behind for a preferences view, ordered among a Prism region's views by its sort hint.
 */
using Microsoft.Practices.Prism.Regions;
using System.Windows.Controls;

namespace TalraLio.Client.Module.TaskList.View
{
    [ViewSortHint("600")]
    public partial class TaskGridPreferencesView : UserControl
    {
        public TaskGridPreferencesView()
        {
            InitializeComponent();
        }
    }
}
