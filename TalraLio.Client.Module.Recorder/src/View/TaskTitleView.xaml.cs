/*
 * Hosts the task title editor and keeps its view model's current task matched to the Prism region
 * context. Each context change passes the context value, cast to a task view model, to the view
 * model. A published calendar-closed event sends keyboard focus back to the title box.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using TalraLio.Client.Common.Infrastructure;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Models;
using TalraLio.Client.Module.Recorder.Events;
using TalraLio.Client.Module.Recorder.Interfaces;
using TalraLio.Client.Module.Recorder.ViewModel;
using CommonServiceLocator;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Module.Recorder.View
{
    /// <summary>
    /// Task Title Layout.
    /// </summary>
    public partial class TaskTitleView : UserControl, ITaskTitleView, IRecorderLayoutView
    {
        /// <summary>
        /// Holds the default RecorderContext value until a layout mode is set.
        /// </summary>
        public static readonly DependencyProperty LayoutModeProperty =
            DependencyProperty.Register("LayoutMode", typeof(RecorderContext), typeof(TaskTitleView), new PropertyMetadata(default(RecorderContext)));

        public TaskTitleView(IEventAggregator eventAggregator, ITaskTitleViewModel vm, IRecorderContextManager recorderContextManager)
        {
            InitializeComponent();
            DataContext = vm;
            RegionContext.GetObservableContext(this).PropertyChanged += (s, e) => SetCurrentTask(vm);
            recorderContextManager.Register(this);
            eventAggregator.GetEvent<CalendarClosedEvent>().Subscribe(OnCalendarClosed);
        }

        private void OnCalendarClosed(CalendarClosedEventArgs obj)
        {
            // Focus sets the logical focus and Keyboard.Focus sets the keyboard focus, so typing
            // lands in the title box again.
            TitleTextBox.Focus();
            Keyboard.Focus(TitleTextBox);
        }

        private void SetCurrentTask(ITaskTitleViewModel vm)
        {
            // If the context is null or is not a task view model, this gives null and clears the
            // current task.
            var task = RegionContext.GetObservableContext(this).Value as ITaskViewModel;
            vm.CurrentTask = task;
        }

        public RecorderContext LayoutMode
        {
            get { return (RecorderContext)GetValue(LayoutModeProperty); }
            set { SetValue(LayoutModeProperty, value); }
        }
    }
}
