/*
 * Code-behind for a UserControl whose constructor only loads its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace TalraLio.Client.Module.Recorder.View
{
    public partial class SplitTimelineView : UserControl
    {
        public SplitTimelineView()
        {
            InitializeComponent();
        }
    }
}
