/*
 * Bridge object exposed to COM with an auto-dual class interface so script in an embedded web page
 * can call its public methods. Most public methods wrap their arguments in an event-args object,
 * await the matching Func-typed event through a protected virtual On... method, and return a
 * JSON-serialized JSPostResponse. The response reports success with a result string, or failure
 * with the exception message, so the page gets a string back instead of an exception. With no
 * subscriber, the On... methods finish at once with an empty string, false or a completed task.
 */
using System;
using System.Runtime.InteropServices;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace TalraLio.Module.Tasks
{
    /// <summary>
    /// The page script calls members by name through the COM dispatch interface, so renaming a
    /// public method breaks the matching script call.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class ScriptedMessageHandler : IScriptedMethodsBoundObject
    {
        /// <summary>
        /// Every event is a Func returning a Task. With several subscribers, invoking the delegate
        /// runs each handler in order, but only the last handler's task, and its result, is
        /// awaited.
        /// </summary>
        public event Func<TitleUpdatedEventArgs, Task> TitleUpdated;
        /// <summary>
        /// The two bool events give flags to the page, and with no subscriber they read as false.
        /// </summary>
        public event Func<ScriptedMethodEventArgs, Task<bool>> GetEnvironmentRequestedFunc;
        public event Func<ScriptedMethodEventArgs, Task<bool>> GetClientSideDocCreationRequestedFunc;
        /// <summary>
        /// The string results of the attachment events become the response message as they are.
        /// With no subscriber the message is empty.
        /// </summary>
        public event Func<GetAttachmentsRequestedEventArgs, Task<string>> GetFileAttachmentsRequestedFunc;
        public event Func<GetAttachmentsRequestedEventArgs, Task<string>> GetLinkAttachmentsRequestedFunc;
        public event Func<GetAttachmentsRequestedEventArgs, Task<string>> GetNrlAttachmentsRequestedFunc;
        /// <summary>
        /// This event shares the args type of the three attachment queries, so it receives the same
        /// task id, add-in id and current file count.
        /// </summary>
        public event Func<GetAttachmentsRequestedEventArgs, Task<string>> HandlePendingAttachmentsRequestedFunc;
        /// <summary>
        /// Its args carry nothing from the page; the public GetPendingAttachments takes no
        /// parameters.
        /// </summary>
        public event Func<GetPendingAttachmentsRequestedEventArgs, Task<string>> GetPendingAttachmentsRequested;
        /// <summary>
        /// The attachment events receive the page's attachment data as one string inside
        /// AttachmentEventArgs, which this class passes on without reading.
        /// </summary>
        public event Func<AttachmentEventArgs, Task<string>> OpenAttachmentRequested;
        public event Func<AttachmentEventArgs, Task> DeleteAttachmentRequested;
        public event Func<AttachmentEventArgs, Task<string>> SaveAttachmentsRequestedFunc;
        public event Func<AttachmentEventArgs, Task<string>> DragOutAttachmentsRequested;
        public event Func<AttachmentEventArgs, Task> DragOutAttachmentsRequestedFunc;
        public event Func<OpenTaskRequestedEventArgs, Task> OpenTaskRequested;
        public event Func<PreviewTaskRequestedEventArgs, Task> PreviewTaskRequested;
        public event Func<UnlockTaskRequestedEventArgs, Task> UnlockTaskRequested;
        public event Func<OpenAnotherTaskRequestedEventArgs, Task> OpenAnotherTaskRequested;
        public event Func<ScriptedMethodEventArgs, Task> CloseWindowRequested;
        public event Func<ScriptedMethodEventArgs, Task> CloseWindowCanceled;
        public event Func<ScriptedMethodEventArgs, Task> DropFilesRequested;
        public event Func<ScriptedMethodEventArgs, Task> PageDataLoaded;
        public event Func<ProcessExecuteEventArgs, Task> ExecuteProcessRequested;
        /// <summary>
        /// Raised for RegisterCustomControlUrl calls from the page.
        /// </summary>
        public event Func<RegisterCustomControlUrlEventArgs, Task<string>> RegisterCorsWhitelistUrl;

        /// <summary>
        /// This shares its name with the protected OnPageDataLoaded(ScriptedMethodEventArgs) below
        /// but raises PageDataLoaded itself. Overriding the protected method therefore doesn't
        /// change what the page triggers.
        /// </summary>
        public async Task<string> OnPageDataLoaded()
        {
            // Both branches below assign response, so serialization never writes a bare null.
            JSPostResponse response = null;
            try
            {
                // With no subscriber the null-conditional yields null, and awaiting null would
                // throw a NullReferenceException that the catch turns into a failure response. The
                // coalesce to Task.CompletedTask prevents that.
                await (PageDataLoaded?.Invoke(new ScriptedMethodEventArgs()) ?? Task.CompletedTask);
                response = new JSPostResponse(true, string.Empty);
            }
            catch (Exception ex)
            {
                // Only the exception message reaches the page; its type and stack trace are
                // dropped.
                response = new JSPostResponse(false, ex.Message);
            }
            // Default Json.NET settings are used, giving for example
            // {"IsSuccessful":true,"Message":""}.
            return JsonConvert.SerializeObject(response);
        }
        public async Task<string> SetTitleAsync(string title)
        {
            JSPostResponse response = null;
            try
            {
                var args = new TitleUpdatedEventArgs
                {
                    Title = title
                };
                await OnTitleUpdated(args);
                // On success the message echoes the title that was passed in, not anything the
                // handler produced.
                response = new JSPostResponse(true, title);
            }
            catch (Exception ex)
            {
                response = new JSPostResponse(false, ex.Message);
            }
            return JsonConvert.SerializeObject(response);
        }
        public async Task<string> GetFileAttachments(string taskId, string addInId, int currentFileCount)
        {
            JSPostResponse response = null;
            try
            {
                var files = string.Empty;
                // currentFileCount is passed to the handler unchanged inside the args, and its use
                // is up to the handler.
                var args = new GetAttachmentsRequestedEventArgs(taskId, addInId, currentFileCount);
                files = await OnGetFileAttachmentsRequested(args);
                // If the handler returns JSON text, the page gets it escaped inside Message and
                // must parse it a second time. For example, a result of [] gives
                // {"IsSuccessful":true,"Message":"[]"}.
                response = new JSPostResponse(true, files);
            }
            catch (Exception ex)
            {
                response = new JSPostResponse(false, ex.Message);
            }
            return JsonConvert.SerializeObject(response);
        }

        public async Task<string> GetLinkAttachments(string taskId, string addInId, int currentFileCount)
        {
            JSPostResponse response = null;
            try
            {
                // Same request shape as GetFileAttachments; only the raised event differs.
                var links = await OnGetLinkAttachmentsRequested(new GetAttachmentsRequestedEventArgs(taskId, addInId, currentFileCount));
                response = new JSPostResponse(true, links);
            }
            catch (Exception ex)
            {
                response = new JSPostResponse(false, ex.Message);
            }
            return JsonConvert.SerializeObject(response);
        }

        public async Task<string> GetNrlAttachments(string taskId, string addInId, int currentFileCount)
        {
            JSPostResponse response = null;
            try
            {
                // Same shape as the file and link queries, raising GetNrlAttachmentsRequestedFunc.
                var nrlAttachments = await OnGetNrlAttachmentsRequested(new GetAttachmentsRequestedEventArgs(taskId, addInId, currentFileCount));
                response = new JSPostResponse(true, nrlAttachments);
            }
            catch (Exception ex)
            {
                response = new JSPostResponse(false, ex.Message);
            }
            return JsonConvert.SerializeObject(response);
        }

        public async Task<string> CheckIfHealthcare()
        {
            JSPostResponse response = null;
            try
            {
                bool isHealthcareEnv = await OnGetEnvironmentRequested(new ScriptedMethodEventArgs());
                // bool.ToString gives "True" or "False" with a capital first letter, so page
                // script comparing the message must match that casing. With no subscriber the
                // message is "False".
                response = new JSPostResponse(true, isHealthcareEnv.ToString());
            }
            catch (Exception ex)
            {
                response = new JSPostResponse(false, ex.Message);
            }
            return JsonConvert.SerializeObject(response);
        }

        public async Task<string> GetClientSideDocCreationFlag()
        {
            JSPostResponse response = null;
            try
            {
                bool allowed = await OnGetClientSideDocCreationRequested(new ScriptedMethodEventArgs());
                // As in CheckIfHealthcare, the message is "True" or "False", and "False" when no
                // handler is subscribed.
                response = new JSPostResponse(true, allowed.ToString());
            }
            catch (Exception ex)
            {
                response = new JSPostResponse(false, ex.Message);
            }
            return JsonConvert.SerializeObject(response);
        }

        public async Task<string> GetPendingAttachments()
        {
            JSPostResponse response = null;
            try
            {
                // With no subscriber the message is an empty string, not an empty list.
                var attachments = await OnGetPendingAttachmentsRequested(new GetPendingAttachmentsRequestedEventArgs());
                response = new JSPostResponse(true, attachments);
            }
            catch (Exception ex)
            {
                response = new JSPostResponse(false, ex.Message);
            }
            return JsonConvert.SerializeObject(response);
        }


        public async Task<string> HandlePendingAttachments(string taskId, string addInId, int currentFileCount)
        {
            JSPostResponse response = null;
            try
            {
                // Uses the same args type as the attachment queries and returns the handler's
                // string as the message.
                var result = await OnHandlePendingAttachmentsRequested(new GetAttachmentsRequestedEventArgs(taskId, addInId, currentFileCount));
                response = new JSPostResponse(true, result);
            }
            catch (Exception ex)
            {
                response = new JSPostResponse(false, ex.Message);
            }
            return JsonConvert.SerializeObject(response);
        }

        public async Task<string> OpenAttachment(string attachmentData)
        {
            JSPostResponse response = null;
            try
            {
                // The message is the handler's string result, or empty when no handler is
                // subscribed.
                var result = await OnOpenAttachmentRequested(new AttachmentEventArgs(attachmentData));
                response = new JSPostResponse(true, result);
            }
            catch (Exception ex)
            {
                response = new JSPostResponse(false, ex.Message);
            }
            return JsonConvert.SerializeObject(response);
        }

        public async Task<string> DeleteAttachment(string attachmentData)
        {
            JSPostResponse response = null;
            try
            {
                // Nothing comes back on deletion; success only means the handler's task finished
                // without throwing.
                await OnDeleteAttachmentRequested(new AttachmentEventArgs(attachmentData));
                response = new JSPostResponse(true, string.Empty);
            }
            catch (Exception ex)
            {
                response = new JSPostResponse(false, ex.Message);
            }
            return JsonConvert.SerializeObject(response);
        }

        public async Task<string> SaveAttachments(string attachmnetData)
        {
            JSPostResponse response = null;
            try
            {
                var result = await OnSaveAttachmentsRequested(new AttachmentEventArgs(attachmnetData));
                response = new JSPostResponse(true, result);
            }
            catch (Exception ex)
            {
                response = new JSPostResponse(false, ex.Message);
            }
            return JsonConvert.SerializeObject(response);
        }

        public async Task<string> DragOutAttachments(string attachmnetData)
        {
            JSPostResponse response = null;
            try
            {
                await DragOutAttachmentsRequestedFunc(new AttachmentEventArgs(attachmnetData));
                response = new JSPostResponse(true, string.Empty);
            }
            catch (Exception ex)
            {
                response = new JSPostResponse(false, ex.Message);
            }
            return JsonConvert.SerializeObject(response);
        }

        public async Task<string> OpenTask(string taskId, string status)
        {
            JSPostResponse response = null;
            try
            {
                // taskId and status go on as the strings the page sent. Any exception from
                // building the args or from the handler comes back as a failure response.
                await OnOpenTaskRequested(new OpenTaskRequestedEventArgs(taskId, status));
                response = new JSPostResponse(true, string.Empty);
            }
            catch (Exception ex)
            {
                response = new JSPostResponse(false, ex.Message);
            }
            return JsonConvert.SerializeObject(response);
        }

        public async Task<string> PreviewTask(string taskId, string status, int taskType)
        {
            JSPostResponse response = null;
            try
            {
                // taskType arrives from script as an int and goes on unchanged with the two
                // strings.
                await OnPreviewTaskRequested(new PreviewTaskRequestedEventArgs(taskId, status, taskType));
                response = new JSPostResponse(true, string.Empty);
            }
            catch (Exception ex)
            {
                response = new JSPostResponse(false, ex.Message);
            }
            return JsonConvert.SerializeObject(response);
        }

        public async Task<string> UnlockTask(string taskId, string status)
        {
            try
            {
                // This method returns from inside try and catch directly, not through a shared
                // response variable, but the JSON has the same shape.
                await OnUnlockTaskRequested(new UnlockTaskRequestedEventArgs(taskId, status));
                
                return JsonConvert.SerializeObject(new JSPostResponse(true, string.Empty));
            }
            catch (Exception ex)
            {
                return JsonConvert.SerializeObject(new JSPostResponse(false, ex.Message));
            }
        }

        public async Task<string> OpenAnotherTask(string taskId, string mode, string taskStatusId)
        {
            JSPostResponse response = null;
            try
            {
                // mode and taskStatusId go on as strings together with the task id.
                await OnOpenAnotherTaskRequested(new OpenAnotherTaskRequestedEventArgs(taskId, mode, taskStatusId));
                response = new JSPostResponse(true, string.Empty);
            }
            catch (Exception ex)
            {
                response = new JSPostResponse(false, ex.Message);
            }
            return JsonConvert.SerializeObject(response);
        }

        public async Task<string> CloseWindow()
        {
            JSPostResponse response = null;
            try
            {
                // A handler exception becomes a failure response, so the page can tell whether the
                // close request was handled without error.
                await OnCloseWindowRequested(new ScriptedMethodEventArgs());
                response = new JSPostResponse(true, string.Empty);
            }
            catch (Exception ex)
            {
                response = new JSPostResponse(false, ex.Message);
            }
            return JsonConvert.SerializeObject(response);
        }

        /// <summary>
        /// This public method and the protected OnCloseWindowCanceled(ScriptedMethodEventArgs) are
        /// overloads. The call below passes an argument, so it resolves to the protected one and
        /// does not recurse.
        /// </summary>
        public async Task<string> OnCloseWindowCanceled()
        {
            JSPostResponse response = null;
            try
            {
                await OnCloseWindowCanceled(new ScriptedMethodEventArgs());
                response = new JSPostResponse(true, string.Empty);
            }
            catch (Exception ex)
            {
                response = new JSPostResponse(false, ex.Message);
            }
            return JsonConvert.SerializeObject(response);
        }

        public async Task<string> DropFiles()
        {
            JSPostResponse response = null;
            try
            {
                // No data comes from the page here; the args are empty.
                await OnDropFilesRequested(new ScriptedMethodEventArgs());
                response = new JSPostResponse(true, string.Empty);
            }
            catch (Exception ex)
            {
                response = new JSPostResponse(false, ex.Message);
            }
            return JsonConvert.SerializeObject(response);
        }

        public async Task<string> ExecuteProcess(string process)
        {
            JSPostResponse response = null;
            try
            {
                // The process string goes to the handler unchanged, and what runs, if anything, is
                // decided by the ExecuteProcessRequested handler.
                await OnExecuteProcessRequested(new ProcessExecuteEventArgs(process));
                response = new JSPostResponse(true, string.Empty);
            }
            catch (Exception ex)
            {
                response = new JSPostResponse(false, ex.Message);
            }
            return JsonConvert.SerializeObject(response);
        }

        public async Task<string> RegisterCustomControlUrl(string url)
        {
            JSPostResponse response = null;
            try
            {
                var args = new RegisterCustomControlUrlEventArgs
                {
                    Url = url,
                };
                // The string returned by the RegisterCorsWhitelistUrl handler is awaited but
                // discarded, so the page only learns success or failure.
                await OnRegisterCustomControlUrl(args);
                response = new JSPostResponse(true, string.Empty);
            }
            catch (Exception ex)
            {
                response = new JSPostResponse(false, ex.Message);
            }
            return JsonConvert.SerializeObject(response);
        }




        protected virtual async Task OnTitleUpdated(TitleUpdatedEventArgs e)
        {
            // Each protected On... method raises one event and is virtual, so a subclass can
            // override how that event is raised.
            await (TitleUpdated?.Invoke(e) ?? Task.CompletedTask);
        }

        protected virtual async Task OnRegisterCustomControlUrl(RegisterCustomControlUrlEventArgs e)
        {
            // This explicit null check does the same job as the ?? Task.CompletedTask pattern used
            // by the other raisers.
            if (RegisterCorsWhitelistUrl != null)
            {
                await RegisterCorsWhitelistUrl.Invoke(e);
            }
        }

        protected virtual async Task<string> OnGetPendingAttachmentsRequested(GetPendingAttachmentsRequestedEventArgs e)
        {
            string result = null;
            // Task.FromResult(string.Empty) gives the page an empty message, not null, when nobody
            // subscribes. The initial null is always overwritten.
            result = await (GetPendingAttachmentsRequested?.Invoke(e) ?? Task.FromResult(string.Empty));
            return result;
        }

        protected virtual async Task<string> OnGetFileAttachmentsRequested(GetAttachmentsRequestedEventArgs e)
        {
            string result = null;
            result = await (GetFileAttachmentsRequestedFunc?.Invoke(e) ?? Task.FromResult(string.Empty));
            return result;
        }

        protected virtual async Task<bool> OnGetEnvironmentRequested(ScriptedMethodEventArgs e)
        {
            bool result = false;
            // Task.FromResult(result) uses the initial false as the answer when nobody subscribes.
            result = await (GetEnvironmentRequestedFunc?.Invoke(e) ?? Task.FromResult(result));
            return result;
        }
        protected virtual async Task<bool> OnGetClientSideDocCreationRequested(ScriptedMethodEventArgs e)
        {
            bool result = false;
            result = await (GetClientSideDocCreationRequestedFunc?.Invoke(e) ?? Task.FromResult(result));
            return result;
        }

        protected virtual async Task<string> OnGetLinkAttachmentsRequested(GetAttachmentsRequestedEventArgs e)
        {
            string result = null;
            result = await (GetLinkAttachmentsRequestedFunc?.Invoke(e) ?? Task.FromResult(string.Empty));
            return result;
        }
        protected virtual async Task<string> OnGetNrlAttachmentsRequested(GetAttachmentsRequestedEventArgs e)
        {
            string result = null;
            result = await (GetNrlAttachmentsRequestedFunc?.Invoke(e) ?? Task.FromResult(string.Empty));
            return result;
        }

        protected virtual async Task<string> OnHandlePendingAttachmentsRequested(GetAttachmentsRequestedEventArgs e)
        {
            string result = null;
            result = await (HandlePendingAttachmentsRequestedFunc?.Invoke(e) ?? Task.FromResult(string.Empty));
            return result;
        }

        protected virtual async Task<string> OnOpenAttachmentRequested(AttachmentEventArgs e)
        {
            string result = null;
            result = await (OpenAttachmentRequested?.Invoke(e) ?? Task.FromResult(string.Empty));
            return result;
        }

        protected virtual async Task OnDeleteAttachmentRequested(AttachmentEventArgs e)
        {
            await (DeleteAttachmentRequested?.Invoke(e) ?? Task.CompletedTask);
        }

        protected virtual async Task<string> OnSaveAttachmentsRequested(AttachmentEventArgs e)
        {
            string result = null;
            result = await (SaveAttachmentsRequestedFunc?.Invoke(e) ?? Task.FromResult(string.Empty));
            return result;
        }

        protected virtual async Task OnDragOutAttachmentsRequested(AttachmentEventArgs e)
        {
            await (DragOutAttachmentsRequested?.Invoke(e) ?? Task.CompletedTask);
        }

        protected virtual async Task OnOpenTaskRequested(OpenTaskRequestedEventArgs e)
        {
            await (OpenTaskRequested?.Invoke(e) ?? Task.CompletedTask);
        }

        protected virtual async Task OnPreviewTaskRequested(PreviewTaskRequestedEventArgs e)
        {
            await (PreviewTaskRequested?.Invoke(e) ?? Task.CompletedTask);
        }

        protected virtual async Task OnUnlockTaskRequested(UnlockTaskRequestedEventArgs e)
        {
            await (UnlockTaskRequested?.Invoke(e) ?? Task.CompletedTask);
        }

        protected virtual async Task OnOpenAnotherTaskRequested(OpenAnotherTaskRequestedEventArgs e)
        {
            await (OpenAnotherTaskRequested?.Invoke(e) ?? Task.CompletedTask);
        }

        protected virtual async Task OnPageDataLoaded(ScriptedMethodEventArgs e)
        {
            await (PageDataLoaded?.Invoke(e) ?? Task.CompletedTask);
        }


        protected virtual async Task OnExecuteProcessRequested(ProcessExecuteEventArgs e)
        {
            await (ExecuteProcessRequested?.Invoke(e) ?? Task.CompletedTask);
        }

        protected virtual async Task OnCloseWindowCanceled(ScriptedMethodEventArgs e)
        {
            await (CloseWindowCanceled?.Invoke(e) ?? Task.CompletedTask);
        }

        protected virtual async Task OnCloseWindowRequested(ScriptedMethodEventArgs e)
        {
            await (CloseWindowRequested?.Invoke(e) ?? Task.CompletedTask);
        }

        protected virtual async Task OnDropFilesRequested(ScriptedMethodEventArgs e)
        {
            await (DropFilesRequested?.Invoke(e) ?? Task.CompletedTask);
        }

    }

    /// <summary>
    /// Describes a script function call by name, with string arguments and a callback object.
    /// </summary>
    public class JSPostResource
    {
        public string FunctionName { get; set; }

        /// <summary>
        /// NullValueHandling.Ignore leaves Args out of the JSON entirely when it is null, rather
        /// than writing "Args": null, and ResolveCallback below works the same way.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public Dictionary<string, string> Args { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public object ResolveCallback { get; set; }
    }

    /// <summary>
    /// On success Message holds the handler's result or is empty; on failure it holds the exception
    /// message.
    /// </summary>
    public class JSPostResponse
    {
        public JSPostResponse(bool isSuccess, string message)
        {
            IsSuccessful = isSuccess;
            Message = message;
        }

        public bool IsSuccessful { get; set; }
        public string Message { get; set; }
    }
}
