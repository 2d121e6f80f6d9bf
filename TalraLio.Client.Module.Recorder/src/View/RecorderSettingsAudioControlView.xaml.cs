using System.Windows;
using System.Windows.Input;
using TalraLio.Client.Module.Recorder.Interfaces;

namespace TalraLio.Client.Module.Recorder.View
{
    /// <summary>
    /// Interaction logic for RecorderSettingsAudioControlView.xaml
    /// </summary>
    public partial class RecorderSettingsAudioControlView
    { 
        /// <summary>
        /// DataContext is set before InitializeComponent so that bindings resolve against the view
        /// model from the start.
        /// </summary>
        public RecorderSettingsAudioControlView(IRecorderSettingsAudioControlViewModel vm)
        {
            DataContext = vm;

            InitializeComponent();
        }

        /// <summary>
        /// Handling the wheel event here applies to all four sliders in the view.
        /// </summary>
        void Slider_OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        { 
            // this stops the track slider changing when you scroll up and down on it
            e.Handled = true;
        }
    }
}
