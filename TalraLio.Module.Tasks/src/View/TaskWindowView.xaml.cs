using System;
using System.Collections.Generic;
using System.Windows;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Serialization;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.ViewModel.Audio;
using TalraLio.Client.Infrastructure.States;
using TalraLio.Module.Tasks.Behaviors;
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
    /// view model's notifications. The page in its browser calls the window through two host
    /// objects, scriptedMethodBound and recorderMethodBound, and hears back through publicFunctions.
    /// </summary>
    internal partial class TaskWindowView : ITaskWindowView, ITaskWindowViewModelNotifications
    {
        private readonly IPendingAttachmentHandler _pendingAttachmentHandler;
        private readonly IPendingTranscriptionHandler _pendingTranscriptionHandler;
        private readonly IJsonSerializer _jsonSerializer;
        private readonly ScriptedMessageHandler _scriptedMessageHandler;
        private readonly RecorderMessageHandler _recorderMessageHandler;
        private readonly CloseOnTaskUnlockBehavior _closeOnTaskUnlockBehavior;

        public TaskWindowView(IPendingAttachmentHandler pendingAttachmentHandler, IPendingTranscriptionHandler pendingTranscriptionHandler, IJsonSerializer jsonSerializer,
            IBehaviorFactory behaviorFactory, IBehaviorManager behaviorManager)
        {
            _pendingAttachmentHandler = pendingAttachmentHandler;
            _pendingTranscriptionHandler = pendingTranscriptionHandler;
            _jsonSerializer = jsonSerializer;
            InitializeComponent();
            Closed += (sender, args) => (DataContext as IDisposable)?.Dispose();
            // A transcription or attachments handed to this window (an ambient task's) are its task's only: the
            // page's next window reads its own task's transcription and creates its tasks without them.
            Closed += (sender, args) => { _pendingTranscriptionHandler.Clear(); _pendingAttachmentHandler.Clear(); };

            // The page's attachment calls go to the view model; its results reach the page as JSON.
            _scriptedMessageHandler = new ScriptedMessageHandler();
            _scriptedMessageHandler.GetFileAttachmentsRequestedFunc += async e =>
                _jsonSerializer.Serialize(await ViewModel.GetFileAttachments(Guid.Parse(e.TaskId), Guid.Parse(e.AddInId), e.CurrentFileCount));
            _scriptedMessageHandler.GetLinkAttachmentsRequestedFunc += async e =>
                _jsonSerializer.Serialize(await ViewModel.GetLinkAttachments(Guid.Parse(e.TaskId), Guid.Parse(e.AddInId), e.CurrentFileCount));
            // What the window was handed for its new task (files dropped on the pebble, an ambient session's
            // notes) is attached when the page asks, once that task exists; off the UI thread, as the copies block.
            _scriptedMessageHandler.HandlePendingAttachmentsRequestedFunc += e =>
            {
                var viewModel = ViewModel;
                return System.Threading.Tasks.Task.Run(() =>
                    _jsonSerializer.Serialize(_pendingAttachmentHandler.Handle(viewModel, Guid.Parse(e.TaskId), Guid.Parse(e.AddInId), e.CurrentFileCount)));
            };
            _scriptedMessageHandler.OpenAttachmentRequested += e =>
            {
                var attachment = _jsonSerializer.Deserialize<OpenAttachmentRequest>(e.AttachmentData);
                return attachment.IsLink ? ViewModel.OpenLink(attachment) : ViewModel.OpenFile(attachment);
            };
            _scriptedMessageHandler.DeleteAttachmentRequested += e =>
            {
                ViewModel.DeleteFile(_jsonSerializer.Deserialize<Models.Attachment>(e.AttachmentData));
                return System.Threading.Tasks.Task.CompletedTask;
            };
            _scriptedMessageHandler.SaveAttachmentsRequestedFunc += async e =>
                _jsonSerializer.Serialize(await ViewModel.SaveFiles(_jsonSerializer.Deserialize<Models.Attachment[]>(e.AttachmentData)));
            // The page closes the window once it has saved or sent the task.
            _scriptedMessageHandler.CloseWindowRequested += e =>
            {
                Dispatcher.BeginInvoke(new Action(Close));
                return System.Threading.Tasks.Task.CompletedTask;
            };

            // The page's recorder reports that it has loaded (the view model then loads its
            // recorder helper), and plays, records, stops, winds and imports through the view model.
            _recorderMessageHandler = new RecorderMessageHandler();
            _recorderMessageHandler.RecorderLoadCompleteRequested += e =>
            {
                RecorderLoadComplete?.Invoke(this, e);
                return System.Threading.Tasks.Task.CompletedTask;
            };
            _recorderMessageHandler.PlayRequested += e => ViewModel.Play(e);
            _recorderMessageHandler.RecordRequested += e => ViewModel.Record(e);
            _recorderMessageHandler.StopRequested += e => ViewModel.Stop(e);
            _recorderMessageHandler.PauseRequested += e => ViewModel.Pause(e);
            _recorderMessageHandler.RewindRequested += e => ViewModel.Rewind(e);
            _recorderMessageHandler.FastForwardRequested += e => ViewModel.FastForward(e);
            _recorderMessageHandler.SetPositionRequested += e => ViewModel.SetPosition(e);
            _recorderMessageHandler.SetRecordModeRequested += e =>
            {
                ViewModel.SetRecordMode(e);
                return System.Threading.Tasks.Task.CompletedTask;
            };
            _recorderMessageHandler.SetPasswordProtectedRequested += e => ViewModel.SetPasswordProtected(e);
            _recorderMessageHandler.UnlockPasswordProtectedRequested += e => ViewModel.UnlockPasswordProtected(e);
            // An import asks for the file here and replaces the recording with it (or leaves it, when
            // no file is chosen or the import fails); either way the request has completed.
            _recorderMessageHandler.ImportAudioRequestedFunc += async e =>
            {
                var filePath = ViewModel.SelectFileToImport();
                if (!string.IsNullOrEmpty(filePath)) await ViewModel.ImportAudio(filePath);
                return true;
            };
            // Before the page saves the task, the recording goes into the task's voice file.
            _recorderMessageHandler.SaveRecordingRequested += e => ViewModel.SaveRecording(e);
            _recorderMessageHandler.DiscardRecordingRequested += e => ViewModel.DiscardRecording(e);

            // The window closes when its task is unlocked elsewhere, and when the page opens another task
            // (which opens once this window has closed).
            _closeOnTaskUnlockBehavior = behaviorFactory.Create<CloseOnTaskUnlockBehavior>();
            var openAnotherTaskBehavior = behaviorFactory.Create<OpenAnotherTaskBehavior>();
            openAnotherTaskBehavior.JsInteractionObject = _scriptedMessageHandler;
            foreach (var behavior in new WindowBehaviorBase[] { _closeOnTaskUnlockBehavior, openAnotherTaskBehavior })
            {
                behavior.CloseRequested += (sender, args) => Dispatcher.BeginInvoke(new Action(Close));
                behavior.ActivateRequested += (sender, args) => Dispatcher.BeginInvoke(new Action(RestoreAndActivate));
                behaviorManager.AttachBehavior(this, behavior);
            }

            // Added before the browser starts, so the page's script finds them under these names.
            Webview2Browser.AddHostObjectToScript("scriptedMethodBound", _scriptedMessageHandler);
            Webview2Browser.AddHostObjectToScript("recorderMethodBound", _recorderMessageHandler);

            // Scripts the view model injects run in the page.
            DataContextChanged += (sender, args) =>
            {
                if (args.NewValue is ITaskWindowViewModel viewModel)
                {
                    viewModel.JSInjected += (o, script) => ExecuteScript(script);
                }
            };
        }

        /// <summary>
        /// Calls a function of the page's publicFunctions with the parameter as JSON, as the
        /// healthcare window does.
        /// </summary>
        private void ExecuteJSMethod(string methodName, object parameter)
        {
            ExecuteScript($"publicFunctions.{methodName}({(parameter == null ? string.Empty : _jsonSerializer.Serialize(parameter))});");
        }

        private async void ExecuteScript(string script)
        {
            await Webview2Browser.ExecuteJavascriptAsync(script);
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
            _closeOnTaskUnlockBehavior.Task = task;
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
            ExecuteJSMethod("onRecorderStateChanged", stateChangedEventArgs);
        }

        public void OnRecorderPositionChanged(int position)
        {
            ExecuteJSMethod("onRecorderPositionChanged", position);
        }

        public void OnRecorderAudioLevelMeterChanged(double volume)
        {
            ExecuteJSMethod("onRecorderAudioLevelMeterChanged", volume);
        }

        public void OnDownloadProgress(int progress)
        {
        }

        public void OnRecorderTimelineChanged(AudioTimelineModel timeline)
        {
            ExecuteJSMethod("onRecorderTimelineChanged", timeline);
        }

        /// <summary>
        /// A send from the device is the page's send: it saves the recording and the task, then
        /// closes the window.
        /// </summary>
        public void OnSendTask()
        {
            ExecuteJSMethod("onSendTask", null);
        }

        public void OnPriorityChanged(Priority priority)
        {
        }

        public void OnRecorderRecordModeChanged(RecordMode recordMode)
        {
            ExecuteJSMethod("onRecorderRecordModeChanged", recordMode);
        }

        public void OnNewAttachmentsOnLockedTask(IList<Task> tasks)
        {
        }
    }
}
