/*
 * View model behind a task window whose page is hosted in WebView2. It sets the page Address for
 * creating, editing or previewing a task, and exposes WebView2 settings read from app config and
 * user settings. It also serves calls from the page for attachments and for an audio recorder.
 * Attachment calls go through the add-in manager, attachment helper and file manager, and return a
 * GetAttachmentsResult that holds the accepted attachments and per-file errors. Recorder calls are
 * forwarded to an IRecorderHelper that exists only after the page raises RecorderLoadComplete for
 * a dictation task; its events are relayed back through the notifications object given to
 * LoadCreate, LoadEdit or Preview. Dispose detaches every subscription, and it publishes a
 * NewTaskEvent when a recording was saved after a send that asked for a new dictation.
 */
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.PubSubEvents;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using TalraLio.Client.API;
using TalraLio.Client.API.Common.Wrappers;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.API.Serialization;
using TalraLio.Client.Common.Configuration;
using TalraLio.Client.Common.Infrastructure;
using TalraLio.Client.Common.Infrastructure.AddIns.Attachments;
using TalraLio.Client.Common.Infrastructure.AddIns.Attachments.Adapters;
using TalraLio.Client.Common.Infrastructure.Attachments.Models;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interaction;
using TalraLio.Client.Common.Infrastructure.Interaction.Models;
using TalraLio.Client.Common.Infrastructure.Properties;
using TalraLio.Client.Common.Infrastructure.ViewModel.Audio;
using TalraLio.Client.Common.UI.Interfaces;
using TalraLio.Client.Infrastructure;
using TalraLio.Client.Infrastructure.Events;
using TalraLio.Client.Infrastructure.Interfaces;
using TalraLio.Client.Infrastructure.States;
using TalraLio.Module.Tasks.Helpers;
using TalraLio.Module.Tasks.Helpers.Recorder;
using TalraLio.Module.Tasks.Helpers.Recorder.EventArgs;
using TalraLio.Module.Tasks.Interfaces;
using TalraLio.Module.Tasks.Models;
using TalraLio.Module.Tasks.RecorderMethodBound;
using TalraLio.NetCommon;
using API = TalraLio.Client.API;
using Task = System.Threading.Tasks.Task;

namespace TalraLio.Module.Tasks.ViewModel
{
    internal class TaskWindowViewModel : BindableBase, ITaskWindowViewModel, IDisposable
    {
        #region Private Constants

        /// <summary>
        /// Relative folder under the user's local application data folder; PopulateViewSettings
        /// joins the two to form WebView2CachePath.
        /// </summary>
        internal const string LocalCachePath = @"TalraLio\Workflow\WebCache";
        /// <summary>
        /// User setting read as a string and parsed with bool.TryParse, so a missing or non-boolean
        /// value leaves IsClientSideDocCreationEnabled at false.
        /// </summary>
        private const string ClientSideDocCreationKey = "Hub:ClientSideDocCreationEnabled";
        /// <summary>
        /// App setting read in PopulateViewSettings with a default of false.
        /// </summary>
        public const string EnableDevToolsAppSettingKey = "EnableDevTools";

        #endregion Private Constants

        #region Public Instance Properties

        /// <summary>
        /// Read from the RemoteDebuggingPort app setting, with 0 when the setting is absent.
        /// </summary>
        public int WebView2RemoteDebuggingPort { get; private set; }
        public string WebView2CachePath { get; private set; }
        public string WebView2IdentityServerUrl { get; private set; }
        /// <summary>
        /// True for every site type other than Workflow, as set in the constructor from the
        /// security service's site data.
        /// </summary>
        public bool IsHealthcareEnvironment { get; private set; }
        public bool IsClientSideDocCreationEnabled { get; private set; }
        public bool WebView2EnableDevTools { get; private set; }
        /// <summary>
        /// Fixed list built in PopulateViewSettings: cut, copy, paste and spellcheck.
        /// </summary>
        public List<string> WebView2ContextMenuList { get; private set; }
        /// <summary>
        /// Set only by LoadCreate, LoadEdit and Preview through SetProperty, which raises
        /// PropertyChanged only when the value actually changes.
        /// </summary>
        public string Address
        {
            get => _address;
            private set => SetProperty(ref _address, value);
        }

        /// <summary>
        /// These three requests come straight from the notification service, so the view binding to
        /// them shows dialogs such as the one raised by ShowAttachLocalFileConfirmation.
        /// </summary>
        public IInteractionRequest NotificationRequest => _notificationService.NotificationRequest;

        public IInteractionRequest ConfirmationRequest => _notificationService.ConfirmationRequest;

        public IInteractionRequest YesNoCancelRequest => _notificationService.ConfirmationYesNoRequest;

        #endregion Public Instance Properties

        #region Public Events Methods

        #pragma warning disable CS0067
        /// <summary>
        /// Carries script text for the page; LoadRecorder raises it after a deferred ambient audio
        /// import.
        /// </summary>
        public event System.EventHandler<string> JSInjected;
        #pragma warning restore CS0067

        protected virtual void OnJSInjected(string script)
        {
            JSInjected?.Invoke(this, script);
        }

        #endregion Public Events Methods

        #region Private Instance Methods

        /// <summary>
        /// Ambient audio path waiting for the recorder to exist. ImportHealthcareAmbientAudio
        /// stores it when _recorderHelper is still null, and LoadRecorder imports it and then
        /// resets it to empty. An empty string means nothing is pending.
        /// </summary>
        private string _healthcareAmbientAudioFilePathToImport = string.Empty;

        /// <summary>
        /// Stores the dependencies and resolves the logger, task and user-right services from the
        /// session. It reads the identity server URL, the site type and the client-side document
        /// setting, then fills the WebView2 settings. The recorder and device-settings helpers stay
        /// Lazy, so nothing is built for them until LoadRecorder or SendTask needs them.
        /// </summary>
        public TaskWindowViewModel(
            IEventAggregator eventAggregator,
            INotificationService notificationService,
            IAttachmentAddInManager attachmentAddInManager,
            IModelConverter modelConverter,
            API.ISession session,
            IFileAccessor fileAccessor,
            IFileManager fileManager,
            IAttachmentHelper attachmentHelper,
            ISaveFileDialogWrapper folderBrowserDialog,
            IConfigEditor configEditor,
            IUrlProvider urlProvider,
            IJsonSerializer jsonSerializer,
            IDragDropAttachmentHelper attachmentDraggingBehavior,
            System.Lazy<IRecorderHelper> lazyRecorderHelper,
            System.Lazy<IDeviceSettingsHelper> deviceSettingsHelper,
            IEnvironmentSettings environmentSettings)
        {
            _eventAggregator = eventAggregator;
            _notificationService = notificationService;
            _attachmentAddInManager = attachmentAddInManager;
            _modelConverter = modelConverter;
            _session = session;
            _fileAccessor = fileAccessor;
            _fileManager = fileManager;
            _attachmentHelper = attachmentHelper;
            _folderBrowserDialog = folderBrowserDialog;
            _configEditor = configEditor;
            _loggerService = session.GetService<ILoggerService>();
            _taskService = session.GetService<ITaskService>();
            _userRightService = session.GetService<IUserRightService>();
            _urlProvider = urlProvider;
            _lazyRecorderHelper = lazyRecorderHelper;
            _deviceSettingsHelper = deviceSettingsHelper;
            _jsonSerializer = jsonSerializer;
            _dragDropAttachmentHelper = attachmentDraggingBehavior;

            WebView2IdentityServerUrl = environmentSettings.IdentityServerUrl;
            ISecurityService securityService = session.GetService<ISecurityService>();
            IsHealthcareEnvironment = securityService.GetSiteData().SiteType != SiteType.Workflow;

            // TryParse accepts "true" or "false" in any letter case; any other value skips the
            // assignment.
            if (bool.TryParse(session.GetService<IUserSettingsService>().GetSetting<string>(ClientSideDocCreationKey, false), out bool clientSideDocumentCreation))
            {
                IsClientSideDocCreationEnabled = clientSideDocumentCreation;
            }

            PopulateViewSettings();
        }

        private void PopulateViewSettings()
        {
            // The cache path depends only on the current user's profile, so every window of that
            // user shares one WebView2 cache folder.
            WebView2CachePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), LocalCachePath);
            WebView2EnableDevTools = _configEditor.GetAppSetting(EnableDevToolsAppSettingKey, false);
            WebView2ContextMenuList = new List<string> { "cut", "copy", "paste", "spellcheck" };
            WebView2RemoteDebuggingPort = _configEditor.GetAppSetting("RemoteDebuggingPort", 0);
        }

        /// <summary>
        /// Each relay uses ?. because Dispose sets _taskWindowViewModelNotifications to null, and a
        /// late recorder event must then do nothing.
        /// </summary>
        private void RecorderHelperStateChanged(object sender, StateChangedEventArgs eventArgs)
        {
            _taskWindowViewModelNotifications?.OnRecorderStateChanged(eventArgs);
        }

        private void RecorderHelperPositionChanged(object sender, int position)
        {
            _taskWindowViewModelNotifications?.OnRecorderPositionChanged(position);
        }

        private void RecorderHelperAudioLevelMeterChanged(object sender, double volume)
        {
            _taskWindowViewModelNotifications?.OnRecorderAudioLevelMeterChanged(volume);
        }

        private void RecorderHelperTimelineChanged(object sender, AudioTimelineModel timeline)
        {
            _taskWindowViewModelNotifications?.OnRecorderTimelineChanged(timeline);
        }

        private void RecorderHelperRecordModeChanged(object sender, RecordMode recordMode)
        {
            _taskWindowViewModelNotifications?.OnRecorderRecordModeChanged(recordMode);
        }

        private void DownloadProgressChanged(object sender, int position)
        {
            _taskWindowViewModelNotifications?.OnDownloadProgress(position);
        }

        /// <summary>
        /// Bridges the page's RecorderLoadComplete notification to LoadRecorder and passes on the
        /// task id, draft flag and read-only flag. It is subscribed only for dictation task types.
        /// </summary>
        private async void WebRecorderLoadCompleted(object sender, RecorderLoadCompleteEventArgs args)
        {
            await LoadRecorder(args.TaskId, args.IsNewDraft, args.IsReadonly);
        }

        /// <summary>
        /// Waits for add-in discovery, then picks the add-in and asks it for files for the task.
        /// The files are validated and copied by the attachment helper, which also receives the
        /// caller's current file count. The outcome is converted into a result stamped with the
        /// add-in id and the session's user id.
        /// </summary>
        public async Task<GetAttachmentsResult> GetFileAttachments(Guid taskId, Guid addInId, int currentFileCount)
        {
            var addIns = await _attachmentAddInManager.AddInDiscoveryTask;
            // As in GetAttachmentAddIn, an unknown addInId falls back to the default file
            // source.
            var attachmentHost = addIns.FirstOrDefault(x => x.Id == addInId) ?? addIns.First(x => x.Id == TalraLio.Client.API.Constants.FileSources.DefaultFileSourceId);
            var files = attachmentHost.AddFiles(taskId);

            var progress = new Progress<int>();
            var validationResult = await _attachmentHelper.ValidateAndCopyFiles(files, currentFileCount, progress);
            return _attachmentHelper.Convert(validationResult, addInId, _session.UserId);
        }

        public async Task<GetAttachmentsResult> GetLinkAttachments(Guid taskId, Guid addInId, int currentFileCount)
        {
            return await GetLinkedAttachments(taskId, addInId, currentFileCount, (addIn, id) => addIn.AddLinks(id));
        }

        public async Task<GetAttachmentsResult> GetNrlAttachments(Guid taskId, Guid addInId, int currentFileCount)
        {
            return await GetLinkedAttachments(taskId, addInId, currentFileCount, (addIn, id) => addIn.AddNrlLinks(id));
        }

        /// <summary>
        /// Shared flow for plain and NRL links. Links whose FilePath is a valid URL skip validation
        /// and are added back after it. Attachments ending in .URL or .NRL are turned into cached
        /// files. The user is then asked about local links, and validation errors are mapped to
        /// AttachmentError entries.
        /// </summary>
        private async Task<GetAttachmentsResult> GetLinkedAttachments(Guid taskId, Guid addInId, int currentFileCount, Func<IAttachmentsAddIn, Guid, ILinkedAttachmentView[]> getLinks)
        {
            var addIn = await GetAttachmentAddIn(addInId);
            // A null array from the add-in is treated as no links, so the rest of the flow runs on
            // an empty set.
            var links = getLinks(addIn, taskId) ?? Array.Empty<ILinkedAttachmentView>();

            var urlLinks = links.Where(x => x.FilePath.IsValidUrl()).ToList();
            var validationResult = _attachmentHelper.ValidateLinks(links.Except(urlLinks), currentFileCount);

            // combines validated attachments with url links
            var attachments = validationResult.Attachments.Concat(urlLinks).Select(x => _modelConverter.Convert(x, addInId, _session.UserId)).ToArray();
            // This runs before localLinks is built: AttachUrlPathsAsFiles sets IsLink to false, so
            // these shortcut files are no longer matched by IsLocalLink below.
            var attachmentWithUrlPaths = attachments.Where(HasUrlPath).ToArray();
            await AttachUrlPathsAsFiles(attachmentWithUrlPaths);

            // Local links are converted attachments that still are links, are not one of the URL
            // links by path, and whose full path is not a network path.
            var localLinks = attachments.Where(x => !urlLinks.Any(link => link.FilePath.Equals(x.Path)) && IsLocalLink(x)).ToArray();

            // CheckForLocalLinks is true only when the dialog was closed without a choice. In that
            // case the local links are dropped. Choosing Yes keeps them as cached file copies, and
            // choosing No keeps them as links.
            if (await CheckForLocalLinks(localLinks))
            {
                attachments = attachments.Except(localLinks).ToArray();
            }

            // Each validation error is a (file, error) pair; only the file name and error code
            // reach the page.
            var errors = validationResult.AttachmentErrors.Select(x =>
            {
                var (file, error) = x;
                return new AttachmentError
                {
                    FileName = file.FileName,
                    ErrorCode = error
                };
            }).ToArray();

            return new GetAttachmentsResult
            {
                Attachments = attachments,
                Errors = errors
            };
        }

        /// <summary>
        /// Synchronous variant for dropped file paths. Each path becomes a file attachment, and the
        /// method blocks on .Result until validation and copying are finished.
        /// </summary>
        public GetAttachmentsResult HandleDroppedAttachments(string[] filePaths, Guid taskId, Guid addInId, int currentFileCount)
        {
            if (filePaths == null)
            {
                throw new ArgumentNullException(nameof(filePaths));
            }

            var files = filePaths.Select(x => _attachmentHelper.CreateFileAttachment(x)).ToArray();

            var validationResult = _attachmentHelper.ValidateAndCopyFiles(files, currentFileCount, new Progress<int>()).Result;
            return _attachmentHelper.Convert(validationResult, addInId, _session.UserId);
        }

        public GetAttachmentsResult HandleDroppedAttachments(FileStreamInfo[] fileStreamInfos, Guid taskId, Guid addInId, int currentFileCount)
        {
            if (fileStreamInfos == null)
            {
                throw new ArgumentNullException(nameof(fileStreamInfos));
            }

            // The dropped streams are wrapped by AsDisposable in a using block, so the wrapper is
            // disposed once validation and copying have finished or thrown. Blocking on .Result
            // keeps the streams in scope until the copy is done.
            using (fileStreamInfos.Select(x => x.Stream).AsDisposable())
            {
                var files = _attachmentHelper.CreateStreamAttachments(fileStreamInfos);

                var validationResult = _attachmentHelper.ValidateAndCopyStreams(files, currentFileCount, new Progress<int>()).Result;
                return _attachmentHelper.Convert(validationResult, addInId, _session.UserId);
            }
        }

        /// <summary>
        /// Dropped URLs are only validated, not copied, before they are converted.
        /// </summary>
        public GetAttachmentsResult HandleDroppedAttachments(UrlDropDetails[] urls, Guid addInId, int currentFileCount)
        {
            if (urls == null)
            {
                throw new ArgumentNullException(nameof(urls));
            }

            var attachments = urls.Select(u => _attachmentHelper.CreateUrlAttachment(u.URL, u.Name)).ToArray();
            var validationResult = _attachmentHelper.ValidateUrls(attachments, currentFileCount);
            return _attachmentHelper.Convert(validationResult, addInId, _session.UserId);
        }

        /// <summary>
        /// Makes sure a local copy exists: when Path is blank or the file is gone, the attachment
        /// is downloaded by id and version, and the new path is written back into the request. A
        /// temp copy named after the attachment is then marked read-only and opened through the
        /// add-in. The downloaded path is returned, not the temp copy.
        /// </summary>
        public async Task<string> OpenFile(OpenAttachmentRequest attachment)
        {
            var addIn = await GetAttachmentAddIn(attachment.SourceId);

            var progress = new Progress<int>();

            if (string.IsNullOrWhiteSpace(attachment.Path) || !_fileManager.FileExists(attachment.Path))
            {
                attachment.Path = await _fileManager.DownloadFileAsync(attachment.Id, attachment.Version, progress, attachment.IsReadonly);
            }

            var path = await _fileManager.CopyToTempAsync(attachment.Path, attachment.Name, progress);

            _fileManager.SetReadOnlyAttribute(path);

            var fileHost = new FileAttachmentHost
            {
                FileGuid = attachment.Id,
                FilePath = path
            };

            addIn.OpenFile(fileHost, true);

            return attachment.Path;
        }

        /// <summary>
        /// Links are handed to the add-in as they are, with no download or temp copy; the path is
        /// returned unchanged.
        /// </summary>
        public async Task<string> OpenLink(OpenAttachmentRequest attachment)
        {
            var addIn = await GetAttachmentAddIn(attachment.SourceId);

            var linkHost = new LinkedAttachment
            {
                FileGuid = attachment.Id,
                FilePath = attachment.Path
            };

            addIn.OpenLink(linkHost, true);

            return attachment.Path;
        }

        /// <summary>
        /// Removes only non-link attachments whose file exists. Links are never deleted, and a
        /// missing file is a no-op.
        /// </summary>
        public void DeleteFile(Models.Attachment attachment)
        {
            if (!attachment.IsLink && _fileAccessor.Exists(attachment.Path))
            {
                _fileAccessor.Delete(attachment.Path);
            }
        }

        /// <summary>
        /// A null or empty input returns an empty result without any dialog. One attachment opens a
        /// save-file dialog and is written under exactly the chosen name. Several attachments open
        /// a folder dialog, and each one is saved under its suggested name, made unique. A
        /// cancelled dialog (empty path) also returns an empty result. Failures are collected per
        /// file, so one error does not stop the remaining copies.
        /// </summary>
        public async Task<GetAttachmentsResult> SaveFiles(Models.Attachment[] attachments)
        {
            var results = (files: new ConcurrentBag<Models.Attachment>(), errors: new ConcurrentBag<AttachmentError>());

            if (attachments == null || attachments.Length == 0)
            {
                return new GetAttachmentsResult()
                {
                    Attachments = results.files.ToArray(),
                    Errors = results.errors.ToArray()
                };
            }

            if (attachments.Length == 1)
            {
                var attachment = attachments[0];
                var selectedPath = _folderBrowserDialog.SelectFile(SuggestedSaveFileName(attachment));
                if (!string.IsNullOrEmpty(selectedPath))
                {
                    await CopyFileToSaveLocation(attachment, Path.GetDirectoryName(selectedPath), Path.GetFileName(selectedPath), results, makeNameUnique: false);
                }
            }
            else
            {
                var selectedPath = _folderBrowserDialog.SelectFolder(string.Empty, Resources.MultipleFiles);
                if (!string.IsNullOrEmpty(selectedPath))
                {
                    foreach (var attachment in attachments)
                    {
                        await CopyFileToSaveLocation(attachment, selectedPath, SuggestedSaveFileName(attachment), results, makeNameUnique: true);
                    }
                }
            }

            return new GetAttachmentsResult()
            {
                Attachments = results.files.ToArray(),
                Errors = results.errors.ToArray()
            };
        }

        /// <summary>
        /// Only a link whose Name equals its Path gets a shortcut name from the helper. For
        /// example, a link named "report.pdf" keeps "report.pdf", while a link named by its own
        /// path gets the helper's suggestion for that path.
        /// </summary>
        private string SuggestedSaveFileName(Models.Attachment attachment)
        {
            var isPathAttachment = attachment.Name == attachment.Path;
            return attachment.IsLink && isPathAttachment
                ? _attachmentHelper.SuggestShortcutName(attachment.Path)
                : attachment.Name;
        }

        /// <summary>
        /// URL attachments become shortcut files at the destination. Other files are downloaded
        /// first when their path is blank or missing, and then copied with progress. Exceptions
        /// become AttachmentError entries in the shared results instead of propagating to
        /// SaveFiles.
        /// </summary>
        private async Task CopyFileToSaveLocation(Models.Attachment file, string destinationFolder, string destinationName,
            (ConcurrentBag<Models.Attachment> files, ConcurrentBag<AttachmentError> errors) results, bool makeNameUnique)
        {
            try
            {
                if (_attachmentHelper.IsUrlAttachment(file))
                {
                    _fileManager.CreateShortcutFile(Path.Combine(destinationFolder, destinationName), file.Path, makeNameUnique);
                    return;
                }

                var progress = new Progress<int>();

                if (string.IsNullOrWhiteSpace(file.Path) || !_fileManager.FileExists(file.Path))
                {
                    // Writes the downloaded path back into the attachment, so later opens or saves
                    // of the same object can reuse the local file.
                    file.Path = await _fileManager.DownloadFileAsync(file.Id, file.Version, progress, file.IsReadonly);
                }

                await _fileManager.CopyToPathAsync(file.Path, destinationFolder, destinationName, progress, makeNameUnique);
                results.files.Add(file);
            }
            catch (FaultException ex)
            {
                LogException(ex);
                // A service fault is reported as Offline when the session is not connected (Active once it is up), and as
                // a copy failure otherwise.
                var code = AttachmentErrorCode.CopyToPathFailure;
                if (_session.SessionInfo.State is not (API.Comms.Session.States.State.Connected or API.Comms.Session.States.State.Active))
                {
                    code = AttachmentErrorCode.Offline;
                }

                results.errors.Add(new AttachmentError
                {
                    FileName = file.Name,
                    ErrorCode = code
                });
            }
            catch (Exception ex)
            {
                // Any other failure is logged and then mapped to an error code by the attachment
                // helper according to the exception.
                LogException(ex);
                var code = _attachmentHelper.GetSavingAttachmentErrorCode(ex);
                results.errors.Add(new AttachmentError
                {
                    FileName = file.Name,
                    ErrorCode = code
                });
            }
        }

        /// <summary>
        /// Falls back to the default file source when addInId matches no add-in. If that default is
        /// also missing, First throws InvalidOperationException.
        /// </summary>
        private async Task<IAttachmentsAddIn> GetAttachmentAddIn(Guid addInId)
        {
            var addIns = await _attachmentAddInManager.AddInDiscoveryTask;
            var addIn = addIns.FirstOrDefault(x => x.Id == addInId);
            return addIn ?? addIns.First(x => x.Id == TalraLio.Client.API.Constants.FileSources.DefaultFileSourceId);
        }

        /// <summary>
        /// Turns .URL/.NRL attachments into ordinary files: each one is marked as not a link, and
        /// its Path is replaced by a cached copy.
        /// </summary>
        private async Task AttachUrlPathsAsFiles(Models.Attachment[] attachments)
        {
            if (attachments.Any())
            {
                attachments.ToList().ForEach(x => x.IsLink = false);
                await CopyToCache(attachments);
            }
        }

        /// <summary>
        /// The confirmation is skipped when there are no local links or when every one is a
        /// directory. For example, one file link plus one folder link does show the dialog.
        /// ConfigureAwait(false) means the code after this await may continue off the UI thread.
        /// </summary>
        private async Task<bool> CheckForLocalLinks(Models.Attachment[] attachments)
        {
            if (attachments.Any() && !attachments.All(x => _fileManager.IsDirectory(x.Path)))
            {
                return await ShowAttachLocalFileConfirmation(attachments).ConfigureAwait(false) is bool response && response;
            }

            return false;
        }

        /// <summary>
        /// A TaskCompletionSource turns the dialog callback into an awaitable task. The task
        /// completes only when the callback receives a YesNoCancelNotification, and Cancel is
        /// hidden.
        /// </summary>
        private Task<object> ShowAttachLocalFileConfirmation(Models.Attachment[] attachments)
        {
            var tcs = new TaskCompletionSource<object>();

            var notification = new YesNoCancelNotification
            {
                Content = Resources.AttachLocalFileLinksWarning,
                MessageType = Client.Common.Infrastructure.Interaction.Models.MessageType.Confirmation,
                Title = Resources.AttachmentCaption,
                YesLabel = Resources.AttachFileButtonContent,
                NoLabel = Resources.AttachLinkButtonContent,
                Caption = Resources.AttachConfirmationContent,
                ShowCancel = false,
                Callback = async (x) =>
                {
                    if (x is YesNoCancelNotification yesNoCancelNotification)
                    {
                        // Closing without a choice completes with true, which makes
                        // GetLinkedAttachments drop the local links.
                        if (yesNoCancelNotification.Result == DialogResult.None)
                        {
                            tcs.SetResult(true);
                        }
                        else
                        {
                            switch (yesNoCancelNotification.Result)
                            {
                                case DialogResult.Yes:
                                    // For Yes, the files are copied to the cache before IsLink is
                                    // cleared, and the task completes only afterwards, so the
                                    // caller sees the cached paths.
                                    await CopyToCache(attachments);
                                    attachments.ToList().ForEach(f => f.IsLink = false);
                                    break;
                                case DialogResult.No:
                                    break;
                            }

                            tcs.SetResult(false);
                        }
                    }
                }
            };

            _notificationService.RaiseYesNoCancel(notification);

            return tcs.Task;
        }

        /// <summary>
        /// Copies one by one and replaces each Path with the path returned by the cache copy.
        /// </summary>
        private async Task CopyToCache(IEnumerable<Models.Attachment> attachments)
        {
            var progress = new Progress<int>();

            foreach (var attachment in attachments)
            {
                attachment.Path = await _fileManager.CopyToCacheAsync(attachment.Path, progress);
            }
        }

        /// <summary>
        /// Case-insensitive extension test through ToUpper: "Site.url" gives true, "notes.nrl.txt"
        /// gives false, and a null Path gives false.
        /// </summary>
        private static bool HasUrlPath(Models.Attachment attachment)
        {
            return attachment.Path != null && (attachment.Path.ToUpper().EndsWith(".URL") || attachment.Path.ToUpper().EndsWith(".NRL"));
        }

        /// <summary>
        /// For example, a link to C:\docs\a.pdf counts as local, while \\server\share\a.pdf does
        /// not. GetFullPath resolves a relative path against the current directory before the
        /// network check.
        /// </summary>
        private bool IsLocalLink(Models.Attachment attachment)
        {
            //First check if it is a link.
            return attachment.IsLink && !HasUrlPath(attachment) && !NativePathMethods.PathIsNetworkPath(Path.GetFullPath(attachment.Path));
        }

        #endregion Private Instance Methods

        #region IDisposable Implementation

        private readonly IEventAggregator _eventAggregator;
        private readonly INotificationService _notificationService;
        private readonly IAttachmentAddInManager _attachmentAddInManager;
        private readonly IModelConverter _modelConverter;
        private readonly IFileAccessor _fileAccessor;
        private readonly IFileManager _fileManager;
        private readonly IJsonSerializer _jsonSerializer;
        private readonly ILoggerService _loggerService;
        private readonly API.ISession _session;
        private readonly ITaskService _taskService;
        private readonly IAttachmentHelper _attachmentHelper;
        private readonly IUserRightService _userRightService;
        private readonly IUrlProvider _urlProvider;
        private readonly System.Lazy<IRecorderHelper> _lazyRecorderHelper;
        private readonly System.Lazy<IDeviceSettingsHelper> _deviceSettingsHelper;
        private SubscriptionToken _notificationSubToken;
        /// <summary>
        /// Stays null until LoadRecorder runs. Until then, the recorder calls other than
        /// DiscardRecording cannot be used.
        /// </summary>
        private IRecorderHelper _recorderHelper;
        private readonly IDragDropAttachmentHelper _dragDropAttachmentHelper;
        /// <summary>
        /// Set only by LoadEdit; PriorityChangeOnTaskServiceTasksUpdated compares incoming updates
        /// against it.
        /// </summary>
        private TalraLio.Client.API.Model.Task _task;
        private readonly ISaveFileDialogWrapper _folderBrowserDialog;
        private readonly IConfigEditor _configEditor;
        private bool _isDisposed;
        /// <summary>
        /// Set by SetBrowserNotifications and cleared by Dispose; every relay to the page goes
        /// through it.
        /// </summary>
        private ITaskWindowViewModelNotifications _taskWindowViewModelNotifications;
        private string _address;
        /// <summary>
        /// Computed by SendTask, and read by SaveRecording to arm _shouldCreateDictationOnDispose.
        /// </summary>
        private bool _shouldCreateDictationOnSend;
        private bool _shouldCreateDictationOnDispose;

        /// <summary>
        /// Guarded by _isDisposed so a second call does nothing. Recorder handlers are removed
        /// before the helper is disposed, and the page notifications are detached and cleared.
        /// Removing event handlers that were never added, as after Preview, has no effect.
        /// </summary>
        public void Dispose()
        {
            if (_isDisposed)
            {
                return;
            }

            _isDisposed = true;

            if (_recorderHelper != null)
            {
                _recorderHelper.StateChanged -= RecorderHelperStateChanged;
                _recorderHelper.PositionChanged -= RecorderHelperPositionChanged;
                _recorderHelper.AudioLevelMeterChanged -= RecorderHelperAudioLevelMeterChanged;
                _recorderHelper.DownloadProgress -= DownloadProgressChanged;
                _recorderHelper.TimelineChanged -= RecorderHelperTimelineChanged;
                _recorderHelper.RecordModeChanged -= RecorderHelperRecordModeChanged;
                _recorderHelper.Dispose();
            }

            if (_taskWindowViewModelNotifications != null)
            {
                _taskWindowViewModelNotifications.RecorderLoadComplete -= WebRecorderLoadCompleted;
            }

            _taskWindowViewModelNotifications = null;

            if (_notificationSubToken != null)
            {
                _notificationSubToken.Dispose();
                _notificationSubToken = null;
            }

            _eventAggregator.GetEvent<RecorderSendEvent>().Unsubscribe(SendTask);
            _taskService.TasksUpdated -= PriorityChangeOnTaskServiceTasksUpdated;
            _taskService.NewAttachmentsOnLockedTask -= TaskServiceOnNewAttachmentsOnLockedTask;

            // Published last, after all subscriptions are gone, so that a new dictation task
            // starts once this window's model is torn down.
            if (_shouldCreateDictationOnDispose)
            {
                _eventAggregator.GetEvent<NewTaskEvent>().Publish(new NewTaskEventArgs { TaskType = TaskType.DictationAudioTask });
            }
        }

        #endregion IDisposable Implementation

        #region ITaskWindowViewModel Implementation

        /// <summary>
        /// Creation has no existing task, so only the send event is subscribed and not the
        /// task-service events.
        /// </summary>
        public void LoadCreate(TaskType taskType, ITaskWindowViewModelNotifications notifications)
        {
            SetBrowserNotifications(taskType, notifications);

            Address = _urlProvider.GetTaskCreationUrl(taskType);

            _eventAggregator.GetEvent<RecorderSendEvent>().Subscribe(SendTask);
        }

        /// <summary>
        /// Keeps the task for priority comparisons and subscribes to sends, task updates and new
        /// attachments on locked tasks; Dispose removes all three.
        /// </summary>
        public void LoadEdit(TalraLio.Client.API.Model.Task task, ITaskWindowViewModelNotifications notifications, bool splitTask)
        {
            SetBrowserNotifications((TaskType)task.TaskType, notifications);

            Address = _urlProvider.GetTaskEditUrl(task, splitTask);
            _task = task;

            _eventAggregator.GetEvent<RecorderSendEvent>().Subscribe(SendTask);
            _taskService.TasksUpdated += PriorityChangeOnTaskServiceTasksUpdated;
            _taskService.NewAttachmentsOnLockedTask += TaskServiceOnNewAttachmentsOnLockedTask;
        }

        /// <summary>
        /// Preview only sets the notifications and the address, with no send or task-service
        /// subscriptions.
        /// </summary>
        public void Preview(TalraLio.Client.API.Model.Task task, ITaskWindowViewModelNotifications taskWindowViewModelNotifications)
        {
            SetBrowserNotifications((TaskType) task.TaskType, taskWindowViewModelNotifications);

            Address = _urlProvider.GetTaskPreviewUrl(task);
        }

        /// <summary>
        /// This and the following recorder calls forward to _recorderHelper, so LoadRecorder must
        /// have completed before the page calls them.
        /// </summary>
        public async Task Play(ScriptedMethodEventArgs scriptedMethodEventArgs)
        {
            await _recorderHelper.Play();
        }

        public Task Pause(ScriptedMethodEventArgs scriptedMethodEventArgs)
        {
            return _recorderHelper.Pause();
        }

        public Task Stop(ScriptedMethodEventArgs scriptedMethodEventArgs)
        {
            return _recorderHelper.Stop();
        }

        public Task SetPosition(SetPositionEventArgs setPositionEventArgs)
        {
            return _recorderHelper.SetPosition(setPositionEventArgs.Position);
        }

        public void SetRecordMode(SetRecordModeEventArgs setRecordModeEventArgs)
        {
            _recorderHelper.SetRecordMode(setRecordModeEventArgs.NewMode);
        }

        public Task Record(ScriptedMethodEventArgs scriptedMethodEventArgs)
        {
            return _recorderHelper.Record();
        }

        public Task FastForward(ScriptedMethodEventArgs scriptedMethodEventArgs)
        {
            return _recorderHelper.FastForward();
        }

        public Task Rewind(ScriptedMethodEventArgs scriptedMethodEventArgs)
        {
            return _recorderHelper.Rewind();
        }

        public Task<bool> SetPasswordProtected(SetPasswordProtectedEventArgs setPasswordProtectedEventArgs)
        {
            return _recorderHelper.SetPasswordProtectedAsync(setPasswordProtectedEventArgs.Password, setPasswordProtectedEventArgs.IsSecuring);
        }

        /// <summary>
        /// The password check runs synchronously, and its result is wrapped in an already completed
        /// task.
        /// </summary>
        public Task<bool> UnlockPasswordProtected(UnlockPasswordProtectedEventArgs setPasswordProtectedEventArgs)
        {
            var validPassword = _recorderHelper.ValidatePassword(setPasswordProtectedEventArgs.Password);
            return Task.FromResult(validPassword);
        }

        public string SelectFileToImport()
        {
            return _recorderHelper.SelectFileForImport();
        }

        public Task<ImportAudioResult> ImportAudio(string filePath)
        {
            return _recorderHelper.ImportAudio(filePath);
        }

        /// <summary>
        /// Save is started without waiting. If the last send enabled create-on-send, a new
        /// dictation is queued for Dispose, so SendTask has to run before this for that to happen.
        /// </summary>
        public Task SaveRecording(ScriptedMethodEventArgs scriptedMethodEventArgs)
        {
            _recorderHelper.Save();

            if (_shouldCreateDictationOnSend)
            {
                _shouldCreateDictationOnDispose = true;
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Unlike the other recorder calls, this one accepts a recorder that was never loaded.
        /// </summary>
        public Task DiscardRecording(ScriptedMethodEventArgs scriptedMethodEventArgs)
        {
            _recorderHelper?.Discard();
            
            return Task.CompletedTask;
        }

        /// <summary>
        /// Expects a JSON array of attachments. Null or empty input starts no drag; otherwise a
        /// virtual file data object is built and a copy drag is started.
        /// </summary>
        public void DoDragDrop(string attachmentsString)
        {
            var atts = _jsonSerializer.Deserialize<Models.Attachment[]>(attachmentsString);

            if (atts == null || atts.Length < 1)
            {
                return;
            }

            var fileDataObject = _dragDropAttachmentHelper.CreateVirtualFileDataObject(atts);

            _dragDropAttachmentHelper.DoDragDrop(null, fileDataObject, System.Windows.DragDropEffects.Copy);
        }

        /// <summary>
        /// Lazy.Value creates the helper on first use. Handlers are attached before Load so that
        /// events raised while loading reach the page. A pending ambient path is then imported,
        /// cleared, and announced to the page through JSInjected.
        /// </summary>
        private async Task LoadRecorder(Guid taskId, bool isNewDraft, bool isReadonly)
        {
            _recorderHelper = _lazyRecorderHelper.Value;
            _recorderHelper.StateChanged += RecorderHelperStateChanged;
            _recorderHelper.PositionChanged += RecorderHelperPositionChanged;
            _recorderHelper.AudioLevelMeterChanged += RecorderHelperAudioLevelMeterChanged;
            _recorderHelper.DownloadProgress += DownloadProgressChanged;
            _recorderHelper.TimelineChanged += RecorderHelperTimelineChanged;
            _recorderHelper.RecordModeChanged += RecorderHelperRecordModeChanged;
            await _recorderHelper.Load(taskId, isNewDraft, isReadonly);

            if (!string.IsNullOrEmpty(_healthcareAmbientAudioFilePathToImport))
            {
                await _recorderHelper.ImportAudio(_healthcareAmbientAudioFilePathToImport);
                _healthcareAmbientAudioFilePathToImport = string.Empty;
                JSInjected?.Invoke(this, "publicFunctions.onAmbientTaskCreated();");
            }
        }

        private void LogException(Exception ex)
        {
            _loggerService.Error(ex);
        }

        /// <summary>
        /// Only DictationAudioTask and DictationTextTask subscribe to RecorderLoadComplete, so no
        /// other task type ever loads a recorder.
        /// </summary>
        private void SetBrowserNotifications(TaskType taskType, ITaskWindowViewModelNotifications taskWindowViewModelNotifications)
        {
            _taskWindowViewModelNotifications = taskWindowViewModelNotifications;

            if (taskType == TaskType.DictationAudioTask || taskType == TaskType.DictationTextTask)
            {
                _taskWindowViewModelNotifications.RecorderLoadComplete += WebRecorderLoadCompleted;
            }
        }

        /// <summary>
        /// Tells the page to send, then records whether a new dictation should follow. That needs
        /// the device property NewOnSend (default false) and the PelriRo.UserRights.FileNew right.
        /// </summary>
        private void SendTask(RecorderSendEventArgs d)
        {
            _taskWindowViewModelNotifications?.OnSendTask();
            _shouldCreateDictationOnSend = _deviceSettingsHelper.Value.GetDeviceSpecificPropertyValue("NewOnSend", false)
                && _userRightService.UserHasRight(PelriRo.UserRights.FileNew);
        }

        /// <summary>
        /// When no recorder exists yet, the path is kept for LoadRecorder, and a later call before
        /// loading replaces it. Otherwise the import starts without being awaited, and its errors
        /// are logged by the core method.
        /// </summary>
        public void ImportHealthcareAmbientAudio(string audioFilePath)
        {
            if (_recorderHelper == null)
            {
                _healthcareAmbientAudioFilePathToImport = audioFilePath;
                return;
            }

            ImportHealthcareAmbientAudioCoreAsync(audioFilePath);
        }

        /// <summary>
        /// Catches and logs any import failure. ConfigureAwait(false) lets the logging run off the
        /// calling thread.
        /// </summary>
        private async Task ImportHealthcareAmbientAudioCoreAsync(string audioFilePath)
        {
            try
            {
                await _recorderHelper.ImportAudio(audioFilePath).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                _loggerService.Error(ex);
            }
        }

        /// <summary>
        /// Looks for the edited task in the update with a priority id that differs from the current
        /// one, and only when the current priority is not null. For example, current id A and
        /// update id B raise OnPriorityChanged with B. If the update's priority is null, it still
        /// matches, but ?.Priority yields null and nothing is raised.
        /// </summary>
        private void PriorityChangeOnTaskServiceTasksUpdated(object sender, IList<TalraLio.Client.API.Model.Task> tasks, Guid updateId)
        {
            if (_task != null)
            {
                var priority = tasks.FirstOrDefault(x => x != null && x.Id == _task.Id && _task.Priority != null && x.Priority?.Id != _task.Priority.Id)?.Priority;

                if (priority != null)
                {
                    _taskWindowViewModelNotifications?.OnPriorityChanged(priority);
                }
            }
        }

        /// <summary>
        /// Relays the locked-task attachment notice to the page with the full list of affected
        /// tasks.
        /// </summary>
        private void TaskServiceOnNewAttachmentsOnLockedTask(object sender, IList<TalraLio.Client.API.Model.Task> tasks)
        {
            _taskWindowViewModelNotifications?.OnNewAttachmentsOnLockedTask(tasks);
        }

        #endregion ITaskWindowViewModel Implementation
    }
}
