/*
 * Settings page model for choosing which discovered attachment add-in is the default for files and
 * which is the default for links. The constructor starts an asynchronous load that waits for
 * add-in discovery, splits the add-ins by supported kind, then calls Refresh. Refresh raises the
 * visibility notifications and restores each selection from local user settings, falling back to
 * the default file source id. Changing either selection marks the page modified, and Save writes
 * the non-empty selections, publishes DefaultAttachmentAddInsChangedEvent and clears the modified
 * flag.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using TalraLio.Client.API;
using TalraLio.Client.API.Constants;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure.AddIns.Attachments;
using TalraLio.Client.Common.Infrastructure.Commands;
using TalraLio.Client.Common.Infrastructure.ViewModel;
using TalraLio.Client.Module.Attachments.Constants;
using TalraLio.Client.Module.Attachments.Events;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Module.Attachments.ViewModel
{
    public interface IAttachmentsPreferencesViewModel
    {
        IAttachmentsAddIn[] FileAttachments { get; }

        IAttachmentsAddIn[] LinkAttachments { get; }

        bool IsFileAttachmentVisible { get; }

        bool IsLinkAttachmentVisible { get; }

        bool IsVisible { get; }

        Guid SelectedFileAttachment { get; set; }

        Guid SelectedLinkAttachment { get; set; }
    }

    public class AttachmentsPreferencesViewModel : SettingsViewModelBase, IAttachmentsPreferencesViewModel
    {
        private readonly IUserSettingsService _userSettingsService;
        private readonly IAttachmentAddInManager _attachmentAddInManager;
        private IAttachmentsAddIn[] _fileAttachmentAddIns;
        private IAttachmentsAddIn[] _linkAttachmentsAddIns;
        /// <summary>
        /// Guid.Empty stands for no selection, and Save skips writing it.
        /// </summary>
        private Guid _selectedFileAttachment = Guid.Empty;
        private Guid _selectedLinkAttachment = Guid.Empty;

        public AttachmentsPreferencesViewModel(IAttachmentAddInManager attachmentAddInManager, ISession session, IEventAggregator eventAggregator)
            : base(eventAggregator)
        {
            _attachmentAddInManager = attachmentAddInManager ?? throw new ArgumentNullException(nameof(attachmentAddInManager));
            if (session == null)
            {
                throw new ArgumentNullException(nameof(session));
            }

            _userSettingsService = session.GetService<IUserSettingsService>();
            // The load task is kept so callers can await the filled add-in lists; until it
            // finishes both lists read as empty.
            InitializationComplete = Initialize();
        }

        public Task InitializationComplete { get; }

        public IAttachmentsAddIn[] FileAttachments
        {
            // Never returns null, so the Length and Any calls below work before initialization has
            // finished.
            get => _fileAttachmentAddIns ?? new IAttachmentsAddIn[0];
            set => SetProperty(ref _fileAttachmentAddIns, value);
        }

        public IAttachmentsAddIn[] LinkAttachments
        {
            get => _linkAttachmentsAddIns ?? new IAttachmentsAddIn[0];
            set => SetProperty(ref _linkAttachmentsAddIns, value);
        }

        /// <summary>
        /// True only with at least two supporting add-ins, so one or zero gives false.
        /// </summary>
        public bool IsFileAttachmentVisible => FileAttachments?.Length > 1;

        public bool IsLinkAttachmentVisible => LinkAttachments?.Length > 1;

        public bool IsVisible => IsFileAttachmentVisible || IsLinkAttachmentVisible;

        public Guid SelectedFileAttachment
        {
            get => _selectedFileAttachment;
            set
            {
                // Assigning the current value does nothing, but Refresh restoring a different
                // saved value does set Modified.
                if (_selectedFileAttachment != value)
                {
                    Modified = true;
                    _selectedFileAttachment = value;
                    OnPropertyChanged(() => SelectedFileAttachment);
                }
            }
        }

        public Guid SelectedLinkAttachment
        {
            get => _selectedLinkAttachment;
            set
            {
                if (_selectedLinkAttachment != value)
                {
                    Modified = true;
                    _selectedLinkAttachment = value;
                    OnPropertyChanged(() => SelectedLinkAttachment);
                }
            }
        }

        private async Task Initialize()
        {
            // An add-in that supports both kinds ends up in both lists.
            var attachmentAddIns = await _attachmentAddInManager.AddInDiscoveryTask;
            FileAttachments = attachmentAddIns.Where(x => x.IsFileAttachmentSupported).ToArray();
            LinkAttachments = attachmentAddIns.Where(x => x.IsLinkAttachmentSupported).ToArray();
            // Runs after both arrays are set, so restored selections are checked against the
            // discovered add-ins.
            Refresh();
        }

        private Guid GetSavedSetting(string key)
        {
            // A missing, unparseable or empty-Guid value falls back to the default file source id,
            // for the link key as well as the file key.
            if (Guid.TryParse(_userSettingsService.GetLocalSetting<string>(key), out var attachmentAddInId) && attachmentAddInId != Guid.Empty)
            {
                return attachmentAddInId;
            }

            return FileSources.DefaultFileSourceId;
        }

        protected override void Refresh()
        {
            OnPropertyChanged(() => IsFileAttachmentVisible);
            OnPropertyChanged(() => IsLinkAttachmentVisible);
            OnPropertyChanged(() => IsVisible);
            var selectedFileAddIn = GetSavedSetting("DefaultFileAttachmentAddIn");
            // An id absent from FileAttachments is replaced by the default file source id.
            SelectedFileAttachment = FileAttachments.Any(x => x.Id == selectedFileAddIn) ? selectedFileAddIn : FileSources.DefaultFileSourceId;
            var selectedLinkAddIn = GetSavedSetting(UserSettingKeys.DefaultLinkAttachmentAddIn);
            SelectedLinkAttachment = LinkAttachments.Any(x => x.Id == selectedLinkAddIn) ? selectedLinkAddIn : FileSources.DefaultFileSourceId;
        }

        protected override void Unsubscribe()
        {
            // Nohting to unsubscribe
        }

        protected override void Save(SaveSettingsEventArgs args)
        {
            // An empty selection is not written, so the stored value for that key is left as it
            // was.
            if (_selectedFileAttachment != Guid.Empty)
            {
                _userSettingsService.SetLocalSetting("DefaultFileAttachmentAddIn", _selectedFileAttachment.ToString());
            }

            if (_selectedLinkAttachment != Guid.Empty)
            {
                _userSettingsService.SetLocalSetting(UserSettingKeys.DefaultLinkAttachmentAddIn, _selectedLinkAttachment.ToString());
            }

            // Published on every save with a null payload, even when neither selection was
            // written.
            EventAggregator.GetEvent<DefaultAttachmentAddInsChangedEvent>().Publish(null);
            // Cleared after the writes so the page no longer reports unsaved changes.
            Modified = false;
        }
    }
}
