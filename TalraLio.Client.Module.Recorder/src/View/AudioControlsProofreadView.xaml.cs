/*
 * Hosts the proofreading audio controls. On construction it binds the LayoutMode dependency
 * property two-way to the view model's Context and registers with the recorder context manager.
 * When the Prism region context changes and holds a task, the view model is initialised with that
 * task and the view unregisters from the manager. The manager therefore drives this view's layout
 * mode only until the first task arrives. After that, region context changes still re-initialise
 * the view model.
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
using Microsoft.Practices.Prism;
using Microsoft.Practices.Prism.Regions;

namespace TalraLio.Client.Module.Recorder.View {
    /// <summary>
    /// Interaction logic for AudioControlsProofreadView.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class AudioControlsProofreadView : UserControl, INotifyPropertyChanged, IAudioControlsView, IRecorderLayoutView {
        public static readonly DependencyProperty LayoutModeProperty = DependencyProperty.Register("LayoutMode",
            typeof (RecorderContext),
            typeof (AudioControlsProofreadView), new PropertyMetadata(RecorderContext.Playback));

        /// <summary>
        /// Kept in a field so that SetCurrentTask can unregister this view once a task arrives.
        /// </summary>
        private readonly IRecorderContextManager _recorderContextManager;
        private readonly IAudioControlsViewModel _viewModel;

        public AudioControlsProofreadView(
            IRecorderContextManager recorderContextManager,
            IAudioControlsViewModel viewModel) {
            // Set up before the view registers with the manager, so any LayoutMode value written
            // after registration already flows into the view model's Context, and Context changes
            // flow back.
            SetBinding(LayoutModeProperty, new Binding { Mode = BindingMode.TwoWay, Source = viewModel, Path = new PropertyPath("Context") });
            _viewModel = viewModel;
            _recorderContextManager = recorderContextManager;
            DataContext = viewModel;
            InitializeComponent();

            // The subscription is never removed, so every region context notification re-runs
            // SetCurrentTask, even after the view has been unregistered.
            RegionContext.GetObservableContext(this).PropertyChanged +=
                (s, e) => {
                    SetCurrentTask();
                };

            _recorderContextManager.Register(this);
        }

        public RecorderContext LayoutMode {
            get {
                return (RecorderContext) GetValue(LayoutModeProperty);
            }
            set {
                SetValue(LayoutModeProperty, value);
            }
        }

        private void SetCurrentTask() {
            try {
                // A null value, or one that is not a task, does nothing and leaves the view
                // registered. Exceptions from the lookup, Initialise or Unregister are caught and
                // ignored.
                var activeTask = RegionContext.GetObservableContext(this).Value as ITaskViewModel;
                if (activeTask != null) {
                    // Once the view model is initialised with a task, this view leaves the
                    // context manager; later layout changes from the manager no longer reach it.
                    _viewModel.Initialise(activeTask);
                    _recorderContextManager.Unregister(this);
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
