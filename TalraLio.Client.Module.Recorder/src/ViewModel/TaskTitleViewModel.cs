/*
 * Provides the current task's title and a hint text for binding. Setting CurrentTask subscribes to
 * the new task's TitleChanged, so title edits made elsewhere refresh Title. When a profiling
 * add-in reports a non-blank name, the hint switches to a formatted text that includes that name.
 */
using System;
using TalraLio.Client.Common.Infrastructure;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Properties;
using TalraLio.Client.Models;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.PubSubEvents;
using CommonServiceLocator;

namespace TalraLio.Client.Module.Recorder.ViewModel
{
    public class TaskTitleViewModel : BindableBase, ITaskTitleViewModel
    {
        private ITaskViewModel _task;

        /// <summary>
        /// This default hint stays in place until a profiling add-in with a non-blank name is
        /// reported.
        /// </summary>
        private string _titleHintText = Resources.TitleHint;

        public TaskTitleViewModel(IEventAggregator eventAggregator)
        {
            eventAggregator.GetEvent<ProfilingAddInLoadedEvent>().Subscribe(DetermineHintType);
        }

        private void DetermineHintType(AddInLoadedEventArgs eventArgs)
        {
            // Null arguments or a blank name leave the current hint unchanged.
            if (eventArgs != null && !string.IsNullOrWhiteSpace(eventArgs.Name))
            {
                _titleHintText = string.Format(
                    Resources.RecorderTitleHintProfiling,
                    eventArgs.Name);
                OnPropertyChanged(() => TitleHintText);
            }
        }

        public string Title
        {
            get
            {
                if (CurrentTask != null)
                    return CurrentTask.Title;

                // Gives an empty string rather than null when there is no task.
                return String.Empty;
            }
            set 
            {
                // Without a task the assignment is dropped, and an unchanged value raises no
                // notification.
                if (CurrentTask!=null)
                    if (CurrentTask.Title != value)
                    {
                        CurrentTask.Title = value;
                        OnPropertyChanged(()=>Title);
                    }
            }
        }

        public ITaskViewModel CurrentTask
        {
            get { return _task; }
            set
            { 
                // Runs before _task is replaced, because the null case reads the old _task to
                // unsubscribe from it.
                SetSubscriptionToTitleChanged(value);
                _task = value;
                // Notifies Title rather than CurrentTask, so the bound title text shows the new
                // task's title.
                OnPropertyChanged(()=>Title);
            }
        }

        private void TaskOnTitleChanged(object sender, EventArgs eventArgs)
        {
            OnPropertyChanged(()=>Title);
        }

        private void SetSubscriptionToTitleChanged(ITaskViewModel value)
        {
            if (value == null)
            {
                if (_task != null)
                    _task.TitleChanged -= TaskOnTitleChanged;
            }
            else
                value.TitleChanged += TaskOnTitleChanged;
        }

        public string TitleHintText
        {
            get { return _titleHintText; }
        }
    }
}
