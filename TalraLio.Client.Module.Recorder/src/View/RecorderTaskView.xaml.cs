/*
 * Recorder panel placed in a Prism region. Each change to the region context is copied into the
 * view model as its current task. The caption switches between the record and playback texts
 * according to that task's view-mode flags. The panel is offered only for tasks that are not
 * modal, and the view registers with the recorder context manager just as the shell does.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Practices.Prism;
using Microsoft.Practices.Prism.Regions;
using TalraLio.Client.Common.Infrastructure;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Infrastructure.Interfaces;
using TalraLio.Client.Module.Recorder.Interfaces;
using TalraLio.Client.Models;
using ViewMode = TalraLio.Client.Models.TaskViewMode;

namespace TalraLio.Client.Module.Recorder.View
{
    [ExcludeFromCodeCoverage]
    public partial class RecorderTaskView : UserControl, IRecorderTaskView, IAutoHidePanelAware, IRecorderLayoutView
    {
        public RecorderTaskView(IRecorderTaskViewModel vm, IRecorderContextManager recorderContextManager)
        {
            this.InitializeComponent();
            this.DataContext = vm;

            // The handler captures vm. Any region-context value that is not an ITaskViewModel sets
            // CurrentTask to null.
            RegionContext.GetObservableContext(this).PropertyChanged +=
                (s, e) => SetCurrentTask(vm);

            recorderContextManager.Register(this);
        }

        private void SetCurrentTask(IRecorderTaskViewModel vm)
        {
               var taskViewModel = RegionContext.GetObservableContext(this).Value as ITaskViewModel;
                vm.CurrentTask = taskViewModel;
        }

        #region IAutoHidePanelAware Members

        public bool ShouldShowPanelForTask(ITaskViewModel taskViewModel)
        {
            // This is a flag test. A task whose ViewMode includes the Modal bit, alone or combined
            // with other bits, returns false, and a null task also returns false.
            return taskViewModel != null
                && (taskViewModel.ViewMode & ViewMode.Modal) == 0;
        }

        #endregion
        #region IRecorderTaskView Implementation

        public string ViewId
        {
            // Built from the type's full name, so every instance reports the same id.
            get { return typeof(RecorderTaskView).FullName; }
        }

        public string Caption
        {
            get
            {
                var vm = (IRecorderTaskViewModel)this.DataContext;
                // The Record bit must be set for RecordTab to be used. A null current task, or one
                // without that bit, gets PlaybackTab.
                return vm.CurrentTask != null && (vm.CurrentTask.ViewMode & ViewMode.Record) == ViewMode.Record
                    ? Properties.Resources.RecordTab
                    : Properties.Resources.PlaybackTab;
            }
        }

        public string CaptionImage
        {
            get
            {
                return null;
            }
        }

        public bool AutoHidden
        {
            get
            {
                return false;
            }
        }

        public ICommand CloseCommand
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Gets and sets the layout mode of the recorder task.
        /// </summary>
        public RecorderContext LayoutMode
        {
            get { return (RecorderContext)GetValue(LayoutModeProperty); }
            set { SetValue(LayoutModeProperty, value); }
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The handler is copied to a local before the null check, so an unsubscribe between the
        /// check and the call cannot leave a null delegate to invoke.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        /// <summary>
        /// Same registration pattern as the shell's property, also defaulting to Playback, but
        /// owned by RecorderTaskView.
        /// </summary>
        public static readonly DependencyProperty LayoutModeProperty =
            DependencyProperty.Register("LayoutMode", typeof(RecorderContext), typeof(RecorderTaskView),
            new PropertyMetadata(RecorderContext.Playback));
    }
}
