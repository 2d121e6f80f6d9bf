/*
 * Hosts the compact audio controls. The view's LayoutMode dependency property is bound two-way to
 * the view model's Context, and the view registers itself with the recorder context manager.
 * Whenever the Prism region context reports a change, the view treats the context value as the
 * active task and initialises the view model with it. The binding is the only link between layout
 * mode and the view model's context, and the view keeps no other state.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using TalraLio.Client.Common.Infrastructure;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Models;
using TalraLio.Client.Module.Recorder.Interfaces;
using Microsoft.Practices.Prism;
using Microsoft.Practices.Prism.Regions;

namespace TalraLio.Client.Module.Recorder.View {
    /// <summary>
    /// Interaction logic for AudioControlsMiniView.xaml
    /// </summary>
    public partial class AudioControlsMiniView : UserControl, INotifyPropertyChanged, IAudioControlsView, IRecorderLayoutView {
        /// <summary>
        /// Defaults to Playback. Because the constructor binds it at once, the effective value
        /// comes from the view model's Context whenever that binding resolves.
        /// </summary>
        public static readonly DependencyProperty LayoutModeProperty = DependencyProperty.Register("LayoutMode",
            typeof (RecorderContext),
            typeof (AudioControlsMiniView), new PropertyMetadata(RecorderContext.Playback));

        private readonly IAudioControlsViewModel _viewModel;

        public AudioControlsMiniView(IRecorderContextManager recorderContextManager,
            IAudioControlsViewModel viewModel) {
            // The binding's Source is the view model itself, so it works whatever the DataContext
            // is and is in place before InitializeComponent. Setting LayoutMode updates Context,
            // and changing Context updates LayoutMode.
            SetBinding(LayoutModeProperty, new Binding { Mode = BindingMode.TwoWay, Source = viewModel, Path = new PropertyPath("Context") });
            DataContext = viewModel;
            _viewModel = viewModel;
            InitializeComponent();

            // The handler ignores which property changed, so every notification re-runs
            // initialisation, possibly with the same task again.
            RegionContext.GetObservableContext(this).PropertyChanged +=
                (s, e) => {
                    SetCurrentTaskAndMode();
                };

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
                // A null value, or one that is not an ITaskViewModel, is skipped. Any exception
                // from the lookup or from Initialise is caught and ignored, which leaves the view
                // model as it was.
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
