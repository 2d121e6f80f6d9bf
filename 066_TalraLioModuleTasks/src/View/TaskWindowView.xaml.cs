using System;
using System.Collections.Generic;
using System.Windows;
using TalraLio.Client.API.Model;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.ViewModel.Audio;
using TalraLio.Client.Infrastructure.States;
using TalraLio.Module.Tasks.Helpers.Recorder.EventArgs;
using TalraLio.Module.Tasks.Interfaces;
using TalraLio.Module.Tasks.RecorderMethodBound;
using TalraLio.Module.Tasks.ViewModel;
using TalraLio.NetCommon;
using Task = TalraLio.Client.API.Model.Task;

namespace TalraLio.Module.Tasks.View
{
    /// <summary>
    /// The task window (ITaskWindowView): TaskManager resolves one per opened task; TasksModule
    /// injects TaskWindowViewModel as its DataContext. It loads the task into the view model,
    /// hands dropped items and a pending transcription to the pending handlers, and receives the
    /// view model's notifications.
    /// </summary>
    internal partial class TaskWindowView : ITaskWindowView, ITaskWindowViewModelNotifications
    {
        private readonly IPendingAttachmentHandler _pendingAttachmentHandler;
        private readonly IPendingTranscriptionHandler _pendingTranscriptionHandler;

        public TaskWindowView(IPendingAttachmentHandler pendingAttachmentHandler, IPendingTranscriptionHandler pendingTranscriptionHandler)
        {
            _pendingAttachmentHandler = pendingAttachmentHandler;
            _pendingTranscriptionHandler = pendingTranscriptionHandler;
            InitializeComponent();
            Closed += (sender, args) => (DataContext as IDisposable)?.Dispose();
        }

        private ITaskWindowViewModel ViewModel => DataContext as ITaskWindowViewModel;

        public event EventHandler<RecorderLoadCompleteEventArgs> RecorderLoadComplete;

        public void ShowCreate(TaskType taskType)
        {
            ViewModel?.LoadCreate(taskType, this);
            Show();
        }

        public void ShowEdit(Task task, bool splitTask = false)
        {
            ViewModel?.LoadEdit(task, this, splitTask);
            Show();
        }

        public void Preview(Task task)
        {
            ViewModel?.Preview(task, this);
            Show();
        }

        public void RestoreAndActivate()
        {
            if (WindowState == WindowState.Minimized)
            {
                WindowState = WindowState.Normal;
            }
            Visibility = Visibility.Visible;
            Activate();
        }

        public void AddPendingAttachments(IEnumerable<UrlDropDetails> urls)
        {
            _pendingAttachmentHandler.Add(urls);
        }

        public void AddPendingAttachments(IEnumerable<string> filePaths)
        {
            _pendingAttachmentHandler.Add(filePaths);
        }

        public void AddPendingAttachments(IEnumerable<FileStreamInfo> streams)
        {
            _pendingAttachmentHandler.Add(streams);
        }

        public void AddPendingTranscription(string transcription)
        {
            _pendingTranscriptionHandler.Set(transcription);
        }

        public void ImportHealthcareAmbientAudio(string audioFilePath)
        {
            ViewModel?.ImportHealthcareAmbientAudio(audioFilePath);
        }

        public void OnRecorderStateChanged(StateChangedEventArgs stateChangedEventArgs)
        {
        }

        public void OnRecorderPositionChanged(int position)
        {
        }

        public void OnRecorderAudioLevelMeterChanged(double volume)
        {
        }

        public void OnDownloadProgress(int progress)
        {
        }

        public void OnRecorderTimelineChanged(AudioTimelineModel timeline)
        {
        }

        /// <summary>
        /// A sent task leaves the window.
        /// </summary>
        public void OnSendTask()
        {
            Dispatcher.BeginInvoke(new Action(Close));
        }

        public void OnPriorityChanged(Priority priority)
        {
        }

        public void OnRecorderRecordModeChanged(RecordMode recordMode)
        {
        }

        public void OnNewAttachmentsOnLockedTask(IList<Task> tasks)
        {
        }
    }
}
