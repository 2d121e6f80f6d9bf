/*
 * Code-behind for the mini player's task summary view; it only loads its XAML.
 */
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Client.Module.Recorder.View
{
    /// <summary>
    /// Interaction logic for MiniPlayerTaskSummaryView.xaml
    /// </summary>
    public partial class MiniPlayerTaskSummaryView
    {
        public MiniPlayerTaskSummaryView()
        {
            InitializeComponent();
        }
    }
}
