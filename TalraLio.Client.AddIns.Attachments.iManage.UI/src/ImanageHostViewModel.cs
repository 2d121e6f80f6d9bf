/*
 * Backs the iManage web-view dialog. Initialize fills the bindable WebView2 settings and the start
 * address from the settings, the config and the login strategy. Each page load reaches
 * ExecuteLoadingStateChanged, and a "message" query parameter decides the outcome. "select"
 * downloads the chosen files or creates links for them, depending on SelectAction; "cancel" marks
 * the dialog cancelled; an error page raises ShowError. After that, DialogResult holds the outcome
 * and CloseRequest fires, and _processComplete makes only the first such URL count.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using TalraLio.Client.AddIns.Attachments.iManage.UI.Authentication;
using TalraLio.Client.AddIns.Attachments.iManage.UI.Utility;
using System.Windows.Input;
using TalraLio.Client.AddIns.Attachments.iManage.Api.Interfaces;
using TalraLio.Client.AddIns.Attachments.iManage.Api.REST;
using TalraLio.Client.AddIns.Attachments.iManage.Common;
using TalraLio.Client.AddIns.Attachments.iManage.UI.Properties;
using TalraLio.Client.Common.Configuration;
using TalraLio.Diagnostics;
using Microsoft.Practices.Prism.Mvvm;
using System.Text;
using System.Web;
using Resources = TalraLio.Client.AddIns.Attachments.iManage.UI.Properties.Resources;

namespace TalraLio.Client.AddIns.Attachments.iManage.UI
{
    internal partial class ImanageHostViewModel : BindableBase
    {
        /// <summary>
        /// Shown to the user in place of exception details when NRL link creation fails.
        /// </summary>
        private const string NrlOpenErrorMessage = "The NRL attachment could not be created. Please check the iManage Work Desktop installation and the NRL metadata.";
        private readonly ISettingsProvider _settingsProvider;
        private readonly IUrlProvider _urlProvider;
        private readonly ILoginStrategy _loginStrategy;
        private readonly Lazy<IApiCommunicator> _apiCommunicator;
        private readonly Lazy<IDownloader> _downloader;
        private readonly IImanageLinkService _linkService;
        private readonly IFileValidatorSettings _fileValidatorSettings;
        private readonly IConfigEditor _configEditor;
        private const string EnableDevToolsKey = "EnableDevTools";
        private const string UrlParameter = "message";
        /// <summary>
        /// Set once a message has been handled; every later navigation is then ignored.
        /// </summary>
        private bool _processComplete;
        public ImanageDialogResultInfo DialogResult { get; } = new ImanageDialogResultInfo();

        /// <summary>
        /// Leaves every dependency null, so Initialize and ProcessUserAction can't run on an
        /// instance made this way.
        /// </summary>
        internal ImanageHostViewModel()
        {
            
        }

        public ImanageHostViewModel(ISettingsProvider settingsProvider, IUrlProvider urlProvider,
            ILoginStrategy loginStrategy, Lazy<IApiCommunicator> apiCommunicator, Lazy<IDownloader> downloader, IConfigEditor configEditor, IFileValidatorSettings fileValidatorSettings, IImanageLinkService linkService)
        {
            _settingsProvider = settingsProvider ?? throw new ArgumentNullException(nameof(settingsProvider));
            _urlProvider = urlProvider ?? throw new ArgumentNullException(nameof(urlProvider));
            _loginStrategy = loginStrategy ?? throw new ArgumentNullException(nameof(loginStrategy));
            _apiCommunicator = apiCommunicator ?? throw new ArgumentNullException(nameof(apiCommunicator));
            _downloader = downloader ?? throw new ArgumentNullException(nameof(downloader));
            _configEditor = configEditor ?? throw new ArgumentNullException(nameof(configEditor));
            _fileValidatorSettings = fileValidatorSettings  ?? throw new ArgumentNullException(nameof(fileValidatorSettings));
            _linkService = linkService ?? throw new ArgumentNullException(nameof(linkService));
        }

        public event EventHandler CloseRequest;
        public event EventHandler<ShowErrorEventArgs> ShowError;

        /// <summary>
        /// Each read creates a new command, which passes its string parameter, the page URL, to
        /// ExecuteLoadingStateChanged.
        /// </summary>
        public ICommand LoadingStateChanged => new RelayCommand<string>(ExecuteLoadingStateChanged);
        public string NavigateAddress { get; private set; }
        public string WebView2CachePath { get; private set; }
        public string WebView2IdentityServerUrl { get; private set; }
        public bool WebView2EnableDevTools { get; private set; }
        public int WebView2RemoteDebuggingPort { get; private set; }

        public List<string> WebView2ContextMenuList { get; private set; }

        public void Initialize()
        {
            try
            {
                // A null cache location falls back to the relative path "WebView2".
                WebView2CachePath = Path.Combine(_settingsProvider.CacheLocation ?? "", "WebView2");
                // If a key is missing, the default is used: dev tools stay off and the debugging
                // port stays 0.
                WebView2EnableDevTools = _configEditor.GetAppSetting<bool>(EnableDevToolsKey, false);
                WebView2ContextMenuList = new List<string> { "back", "forward", "cut", "copy", "paste", "print", "undo", "redo", "selectAll", "spellcheck" };
                WebView2IdentityServerUrl = _loginStrategy.LoginUrl;
                // A WebException from any step leaves the later properties unset and points
                // NavigateAddress at the login page instead.
                NavigateAddress = _urlProvider.FilePickerDialogUrl;
                WebView2RemoteDebuggingPort = _configEditor.GetAppSetting<int>("RemoteDebuggingPort", 0);
            }
            catch (WebException)
            {
                NavigateAddress = _loginStrategy.LoginUrl;
            }
        }

        /// <summary>
        /// new Uri throws on a relative or malformed string. Only URLs whose message is present and
        /// is not "unauthorized" go on: "?message=unauthorized" is ignored, while
        /// "?message=select&amp;selected=12%2C34" is processed.
        /// </summary>
        public void ExecuteLoadingStateChanged(string url)
        {
            var uri = new Uri(url);
            var queryString = HttpUtility.ParseQueryString(uri.Query);

            if (queryString["message"] != null && !queryString["message"].Equals("unauthorized", StringComparison.InvariantCultureIgnoreCase))
            {
                ProcessUserAction(uri);
            }
        }

        protected virtual bool IsAuthTokenValid(string server, string token)
        {
            return ApiCommunicator.IsAuthTokenValid(server, token);
        }

        protected virtual void ProcessUserAction(Uri uri)
        {
            if (!_processComplete)
            {
                var queryString = HttpUtility.ParseQueryString(uri.Query);

                // The caller has already checked that message is present; the match ignores letter
                // case.
                if (queryString[UrlParameter].Equals("select", StringComparison.InvariantCultureIgnoreCase))
                {
                    // A select with an empty selection leaves Result unchanged but still closes
                    // the dialog below.
                    if (!string.IsNullOrWhiteSpace(queryString["selected"]))
                    {
                        // The ids arrive comma-separated: "12%2C34" decodes to "12,34", which
                        // gives the ids "12" and "34".
                        var fileIds = Uri.UnescapeDataString(queryString["selected"]).Split(',');
                        DiagnosticsTrace.Debug("ProcessUserAction: Files selected and IDs processed");
                        // A SelectAction outside these three cases leaves SelectedFiles as it is,
                        // yet Result still becomes FilesSelected.
                        switch (_settingsProvider.SelectAction)
                        {
                            case SelectAction.Download:
                                DownloadFiles(fileIds);
                                break;
                            case SelectAction.Link:
                                DialogResult.SelectedFiles =  _linkService.CreateLinks(fileIds);
                                break;
                            case SelectAction.NrlLink:
                                DialogResult.SelectedFiles = CreateNrlLinks(fileIds);
                                break;
                        }

                        DialogResult.Result = ImanageDialogResult.FilesSelected;
                    }
                }
                else if (queryString["message"].Equals("cancel", StringComparison.InvariantCultureIgnoreCase))
                {
                    DialogResult.Result = ImanageDialogResult.Cancelled;
                }
                else if (uri.ToString().Contains("error"))
                {
                    ShowError?.Invoke(this, new ShowErrorEventArgs(queryString["message"]));
                }

                // Raised for every message other than "unauthorized", including values none of the
                // branches above recognise.
                CloseRequest?.Invoke(this, EventArgs.Empty);

                _processComplete = true;

                if (DialogResult.TooLargeToBeDownloadedFiles.Any())
                {
                    ShowError?.Invoke(this, new ShowErrorEventArgs(CreateErrorMessageForFilesExceedingSizeLimit()));
                }
            }
        }

        /// <summary>
        /// Turns NrlLinkCreationException into a warning that logs only the inner exception's type
        /// name, plus the fixed error text. It then returns an empty array, so the selection still
        /// ends as FilesSelected with no files.
        /// </summary>
        private ImanageFileInfo[] CreateNrlLinks(IEnumerable<string> selectedFileIds)
        {
            try
            {
                return _linkService.CreateNrlLinks(selectedFileIds);
            }
            catch (NrlLinkCreationException e)
            {
                DiagnosticsTrace.Warning("CreateNrlLinks: failed to create NRL attachment. " + e.InnerException?.GetType().Name);
                ShowError?.Invoke(this, new ShowErrorEventArgs(NrlOpenErrorMessage));
                return Array.Empty<ImanageFileInfo>();
            }
        }

        /// <summary>
        /// Builds the message as: a count line using SelectedFiles.Length, a blank line, a singular
        /// or plural size-limit sentence, a blank line, then one line per oversized entry. With a
        /// limit of 10485760 bytes the sentence says "10MB".
        /// </summary>
        private string CreateErrorMessageForFilesExceedingSizeLimit()
        {
            var message = new StringBuilder();

            var maximumAcceptedFileSizeInMegabytes = BytesToMegabytes(_fileValidatorSettings.MaximumAcceptedFileSize);

            message.AppendLine(string.Format(Resources.TriedToAttachInvalidFiles, DialogResult.SelectedFiles.Length));
            message.AppendLine("");
            var messageForFileOrFilesExceedingMaximumSize = DialogResult.TooLargeToBeDownloadedFiles.Length > 1
                ? string.Format(Resources.FileSizesTooLarge, maximumAcceptedFileSizeInMegabytes + "MB")
                : string.Format(Resources.FileSizeTooLarge, maximumAcceptedFileSizeInMegabytes + "MB");
            message.AppendLine(messageForFileOrFilesExceedingMaximumSize);
            message.AppendLine("");

            foreach (var documentWithSizeProblem in DialogResult.TooLargeToBeDownloadedFiles)
            {
                message.AppendLine(documentWithSizeProblem);
            }

            return message.ToString();
        }

        /// <summary>
        /// Integer division by 1024 × 1024 truncates, so 15728639 bytes gives 14.
        /// </summary>
        private static long BytesToMegabytes(long bytes)
        {
            return bytes / 1048576;
        }
    }
}
