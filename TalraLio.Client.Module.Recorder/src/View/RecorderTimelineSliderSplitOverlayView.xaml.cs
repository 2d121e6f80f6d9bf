/*
 * Code-behind for an ItemsControl whose constructor only loads its XAML-defined markup through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace TalraLio.Client.Module.Recorder.View
{
    public partial class RecorderTimelineSliderSplitOverlayView : ItemsControl
    {
        public RecorderTimelineSliderSplitOverlayView()
        {
            InitializeComponent();
        }
    }
}
