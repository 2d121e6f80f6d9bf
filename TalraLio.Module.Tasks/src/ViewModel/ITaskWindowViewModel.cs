/*
 * View model contract behind the task window. Create, edit and preview loads each take an
 * ITaskWindowViewModelNotifications sink, whose callbacks cover recorder state, position, level,
 * download progress, timeline and record mode, plus sending, priority and new attachments on
 * locked tasks. Attachment members gather, drop, open, delete and save files and links, returning
 * GetAttachmentsResult or a string. Recorder members take the same argument types that
 * IRecorderBoundObject's events carry.
 */
using TalraLio.Client.API.Model;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.ViewModel.Audio;
using TalraLio.Module.Tasks.Interfaces;
using TalraLio.Module.Tasks.Models;
using TalraLio.Module.Tasks.RecorderMethodBound;
using TalraLio.NetCommon;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Task = TalraLio.Client.API.Model.Task;

namespace TalraLio.Module.Tasks.ViewModel
{
    public interface ITaskWindowViewModel : IDisposable
    {
        /// <summary>
        /// The attachment pickers receive the task's current file count along with the task and
        /// add-in ids.
        /// </summary>
        Task<GetAttachmentsResult> GetFileAttachments(Guid taskId, Guid addInId, int currentFileCount);
        Task<GetAttachmentsResult> GetLinkAttachments(Guid taskId, Guid addInId, int currentFileCount);
        Task<GetAttachmentsResult> GetNrlAttachments(Guid taskId, Guid addInId, int currentFileCount);

        GetAttachmentsResult HandleDroppedAttachments(string[] filePaths, Guid taskId, Guid addInId, int currentFileCount);
        GetAttachmentsResult HandleDroppedAttachments(FileStreamInfo[] fileStreamInfos, Guid taskId, Guid addInId, int currentFileCount);
        /// <summary>
        /// The URL overload takes no task id, unlike the path and stream overloads.
        /// </summary>
        GetAttachmentsResult HandleDroppedAttachments(UrlDropDetails[] urls, Guid addInId, int currentFileCount);

        Task<string> OpenFile(OpenAttachmentRequest attachment);
        Task<string> OpenLink(OpenAttachmentRequest attachment);

        void DeleteFile(Attachment attachment);

        Task<GetAttachmentsResult> SaveFiles(Attachment[] attachments);
        void LoadCreate(TaskType taskType, ITaskWindowViewModelNotifications notifications);
        void LoadEdit(Task task, ITaskWindowViewModelNotifications notifications, bool splitTask);
        void Preview(Task task, ITaskWindowViewModelNotifications taskWindowViewModelNotifications);

        /// <summary>
        /// Through the alias, a bare Task in this file means the API model, so members with no
        /// result spell out System.Threading.Tasks.Task. Task&lt;T&gt; still resolves to the
        /// threading type, because an alias only matches non-generic references.
        /// </summary>
        System.Threading.Tasks.Task Play(ScriptedMethodEventArgs scriptedMethodEventArgs);
        System.Threading.Tasks.Task Pause(ScriptedMethodEventArgs scriptedMethodEventArgs);
        System.Threading.Tasks.Task FastForward(ScriptedMethodEventArgs scriptedMethodEventArgs);
        System.Threading.Tasks.Task Rewind(ScriptedMethodEventArgs scriptedMethodEventArgs);
        System.Threading.Tasks.Task Stop(ScriptedMethodEventArgs scriptedMethodEventArgs);
        System.Threading.Tasks.Task SetPosition(SetPositionEventArgs setPositionEventArgs);
        System.Threading.Tasks.Task Record(ScriptedMethodEventArgs scriptedMethodEventArgs);
        void SetRecordMode(SetRecordModeEventArgs setRecordModeEventArgs);
        /// <summary>
        /// Both password calls report their outcome as a bool once awaited.
        /// </summary>
        Task<bool> SetPasswordProtected(SetPasswordProtectedEventArgs setPasswordProtectedEventArgs);
        Task<bool> UnlockPasswordProtected(UnlockPasswordProtectedEventArgs setPasswordProtectedEventArgs);
        string SelectFileToImport();
        Task<Models.ImportAudioResult> ImportAudio(string filePath);
        System.Threading.Tasks.Task SaveRecording(ScriptedMethodEventArgs scriptedMethodEventArgs);
        System.Threading.Tasks.Task DiscardRecording(ScriptedMethodEventArgs scriptedMethodEventArgs);
        void DoDragDrop(string attachmentsString);
        void ImportHealthcareAmbientAudio(string audioFilePath);
        bool IsHealthcareEnvironment { get; }

        bool IsClientSideDocCreationEnabled { get; }

        string WebView2IdentityServerUrl { get; }

        event EventHandler<string> JSInjected;
    }

    public interface ITaskWindowViewModelNotifications
    {
        /// <summary>
        /// The only event here. Each On* member takes the value type of a matching IRecorderHelper
        /// event, such as an int position or a double level.
        /// </summary>
        event EventHandler<RecorderLoadCompleteEventArgs> RecorderLoadComplete;
        void OnRecorderStateChanged(Helpers.Recorder.EventArgs.StateChangedEventArgs stateChangedEventArgs);
        void OnRecorderPositionChanged(int position);
        void OnRecorderAudioLevelMeterChanged(double volume);
        void OnDownloadProgress(int progress);
        void OnRecorderTimelineChanged(AudioTimelineModel timeline);
        void OnSendTask();
        void OnPriorityChanged(Priority priority);
        void OnRecorderRecordModeChanged(Client.Infrastructure.States.RecordMode recordMode);
        void OnNewAttachmentsOnLockedTask(IList<Client.API.Model.Task> tasks);
    }
}
