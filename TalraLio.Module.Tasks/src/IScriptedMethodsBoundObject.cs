/*
 * Declares the callbacks that page script can raise toward the host, each as an event whose
 * handler type is a Func returning a Task. Notifications return a plain Task, yes/no answers
 * return Task<bool>, and text results such as attachment lists return Task<string>. With several
 * subscribers, raising a multicast delegate yields only the last handler's task, so a
 * result-bearing event takes its answer from one handler.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using TalraLio.Module.Tasks.Events;
using TalraLio.Module.Tasks.Interfaces;

namespace TalraLio.Module.Tasks
{
    /// <summary>
    /// Exposed to COM so page script can call into it. Each event is a callback that the host
    /// answers asynchronously.
    /// </summary>
    [ComVisible(true)]
    public interface IScriptedMethodsBoundObject
    {
        event Func<TitleUpdatedEventArgs, Task> TitleUpdated;

        event Func<ScriptedMethodEventArgs, Task<bool>> GetEnvironmentRequestedFunc;

        event Func<ScriptedMethodEventArgs, Task<bool>> GetClientSideDocCreationRequestedFunc;

        /// <summary>
        /// These four events take the same GetAttachmentsRequestedEventArgs, so the kind of
        /// attachment request is told apart by which event is raised.
        /// </summary>
        event Func<GetAttachmentsRequestedEventArgs, Task<string>> GetFileAttachmentsRequestedFunc;

        event Func<GetAttachmentsRequestedEventArgs, Task<string>> GetLinkAttachmentsRequestedFunc;

        event Func<GetAttachmentsRequestedEventArgs, Task<string>> GetNrlAttachmentsRequestedFunc;

        event Func<GetAttachmentsRequestedEventArgs, Task<string>> HandlePendingAttachmentsRequestedFunc;

        event Func<GetPendingAttachmentsRequestedEventArgs, Task<string>> GetPendingAttachmentsRequested;

        event Func<AttachmentEventArgs, Task<string>> OpenAttachmentRequested;

        event Func<AttachmentEventArgs, Task> DeleteAttachmentRequested;

        event Func<AttachmentEventArgs, Task<string>> SaveAttachmentsRequestedFunc;

        /// <summary>
        /// This event and DragOutAttachmentsRequestedFunc take the same arguments but are separate
        /// events, so a handler attached to one is not called for the other.
        /// </summary>
        event Func<AttachmentEventArgs, Task<string>> DragOutAttachmentsRequested;

        event Func<AttachmentEventArgs, Task> DragOutAttachmentsRequestedFunc;

        event Func<OpenTaskRequestedEventArgs, Task> OpenTaskRequested;

        event Func<PreviewTaskRequestedEventArgs, Task> PreviewTaskRequested;

        event Func<UnlockTaskRequestedEventArgs, Task> UnlockTaskRequested;

        event Func<OpenAnotherTaskRequestedEventArgs, Task> OpenAnotherTaskRequested;

        /// <summary>
        /// Requesting and cancelling a window close are two separate events, and both carry only
        /// ScriptedMethodEventArgs.
        /// </summary>
        event Func<ScriptedMethodEventArgs, Task> CloseWindowRequested;

        event Func<ScriptedMethodEventArgs, Task> CloseWindowCanceled;

        event Func<ScriptedMethodEventArgs, Task> DropFilesRequested;

        event Func<ScriptedMethodEventArgs, Task> PageDataLoaded;

        event Func<ProcessExecuteEventArgs, Task> ExecuteProcessRequested;

        /// <summary>
        /// Returns a string result for a custom control URL request.
        /// </summary>
        event Func<RegisterCustomControlUrlEventArgs, Task<string>> RegisterCorsWhitelistUrl;
    }
}
