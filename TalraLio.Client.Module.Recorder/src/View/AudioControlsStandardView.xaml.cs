/*
 * Hosts the standard audio controls, which add a split timeline and its overlay to the shared
 * layout. LayoutMode is bound two-way to the audio controls view model's Context. The two split
 * elements are pointed at a separate split view model. The view registers with the recorder
 * context manager. Each time the Prism region context changes, it re-initialises the audio
 * controls view model with the active task.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using TalraLio.Client.Common.Infrastructure;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Models;
using TalraLio.Client.Module.Recorder.Interfaces;
using TalraLio.Client.Module.Recorder.ViewModel;
using Microsoft.Practices.Prism;
using Microsoft.Practices.Prism.Regions;

namespace TalraLio.Client.Module.Recorder.View {
    /// <summary>
    /// Interaction logic for AudioControlsStandardView.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class AudioControlsStandardView : UserControl, INotifyPropertyChanged, IAudioControlsView, IRecorderLayoutView {
        public static readonly DependencyProperty LayoutModeProperty = DependencyProperty.Register("LayoutMode",
            typeof (RecorderContext),
            typeof (AudioControlsStandardView), new PropertyMetadata(RecorderContext.Playback));

        private readonly IAudioControlsViewModel _viewModel;

        public AudioControlsStandardView(
            IRecorderContextManager recorderContextManager,
            IAudioControlsViewModel viewModel,
            ISplitViewModel splitViewModel) {
            // Binds straight to the view model as Source, so LayoutMode and Context stay in step
            // in both directions even before the XAML is loaded.
            SetBinding(LayoutModeProperty, new Binding { Mode = BindingMode.TwoWay, Source = viewModel, Path = new PropertyPath("Context") });
            DataContext = viewModel;
            _viewModel = viewModel;
            InitializeComponent();

            RegionContext.GetObservableContext(this).PropertyChanged +=
                (s, e) => {
                    SetCurrentTaskAndMode();
                };
            // Must follow InitializeComponent, which creates these named elements. Overriding
            // their DataContext makes bindings inside them resolve against the split view model,
            // while the rest of the view keeps the audio controls view model.
            SplitTimeline.DataContext = splitViewModel;
            RecorderTimelineSplitOverlay.DataContext = splitViewModel;
            // Registered last, once the binding and all data contexts are in place.
            recorderContextManager.Register(this);
        }

        public RecorderContext LayoutMode {
            get {
                return (RecorderContext) GetValue(LayoutModeProperty);
            }
            set {
                SetValue(LayoutModeProperty, value);
            }
        }

        private void SetCurrentTaskAndMode() {
            try {
                // Only an ITaskViewModel triggers Initialise, and null or other values are
                // skipped. Any exception from the lookup or from Initialise is caught and ignored.
                var activeTask = RegionContext.GetObservableContext(this).Value as ITaskViewModel;
                if (activeTask != null) {
                    _viewModel.Initialise(activeTask);
                }
            } catch (Exception) {
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null) {
            var handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
