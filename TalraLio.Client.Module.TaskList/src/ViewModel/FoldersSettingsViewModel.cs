/*
 * Lets the user edit three folder settings: DaysInWip, DaysInCompleted and HoursInSecretaries. The
 * values are loaded from local user settings at construction and written back when Save runs. The
 * constructor registers the inherited save and close commands with the global settings composite
 * commands. A shared Save or Close therefore reaches this view model along with the others. Each
 * setter raises notification and marks the view model modified only on a real change.
 */
namespace TalraLio.Client.Module.TaskList.ViewModel
{
    using TalraLio.Client.API;
    using TalraLio.Client.API.Data.Constants;
    using TalraLio.Client.API.Services.Interfaces;
    using TalraLio.Client.Common.Infrastructure.Commands;
    using TalraLio.Client.Common.Infrastructure.ViewModel;

    using Microsoft.Practices.Prism.PubSubEvents;

    public class FoldersSettingsViewModel : SettingsViewModelBase, IFoldersSettingsViewModel
    {
        private readonly IUserSettingsService _userSettingsService;
        private int _daysInWip;
        private int _daysInCompleted;
        private int _hoursInSecretaries;

        public FoldersSettingsViewModel(ISession session, IEventAggregator eventAggregator) : base(eventAggregator)
        {
            // Checked first because the settings service, and everything after it, comes from the
            // session.
            if (session == null)
            { 
                throw new System.ArgumentNullException("session");
            }

            this._userSettingsService = session.GetService<IUserSettingsService>();
            // Initialise assigns through the setters; the fields start at 0, so any loaded value
            // other than 0 sets Modified to true.
            Initialise();

            this.ConfigureGlobalCommands();
            // Cleared after loading so freshly loaded values do not count as unsaved edits.
            this.Modified = false;
        }

        private void Initialise()
        {
            DaysInWip = this._userSettingsService.GetLocalSetting<int>(UserSettingKeys.FoldersWIPCompletedDays);
            DaysInCompleted = this._userSettingsService.GetLocalSetting<int>(UserSettingKeys.FoldersCompletedCompletedDays);
            HoursInSecretaries = this._userSettingsService.GetLocalSetting<int>(UserSettingKeys.FoldersSecretariesCompletedHours);
        }

        private void ConfigureGlobalCommands()
        {
            GlobalSettingsCommands.SaveCommand.RegisterCommand(this.SaveCommand);
            GlobalSettingsCommands.CloseCommand.RegisterCommand(this.CloseCommand);
        }

        /// <summary>
        /// Writes all three values whether or not each changed, then asks the caller to refresh the
        /// current folder.
        /// </summary>
        protected override void Save(SaveSettingsEventArgs args)
        {
            this._userSettingsService.SetLocalSetting<int>(UserSettingKeys.FoldersWIPCompletedDays, DaysInWip);
            this._userSettingsService.SetLocalSetting<int>(UserSettingKeys.FoldersCompletedCompletedDays, DaysInCompleted);
            this._userSettingsService.SetLocalSetting<int>(UserSettingKeys.FoldersSecretariesCompletedHours, HoursInSecretaries);

            args.RequiresCurrentFolderRefresh = true;
            // Saving counts as a clean state, so Modified returns to false until the next edit.
            this.Modified = false;
        }

        public int DaysInWip
        {
            get { return this._daysInWip; }
            set
            {
                if (_daysInWip != value)
                {
                    this._daysInWip = value;
                    OnPropertyChanged(() => DaysInWip);    
                    // DaysInWip and DaysInCompleted both feed
                    // ShowFolderRetentionInformationMessage, so its notification is raised here
                    // too; HoursInSecretaries does not affect it.
                    OnPropertyChanged(() => ShowFolderRetentionInformationMessage);                
                    Modified = true;
                }
            }
        }

        public int DaysInCompleted
        {
            get { return this._daysInCompleted; }
            set
            {
                if (_daysInCompleted != value)
                {
                    this._daysInCompleted = value;
                    OnPropertyChanged(() => DaysInCompleted);
                    OnPropertyChanged(() => ShowFolderRetentionInformationMessage);
                    Modified = true;                    
                }
            }
        }

        public int HoursInSecretaries
        {
            get { return this._hoursInSecretaries; }
            set
            {
                if (_hoursInSecretaries != value)
                {
                    this._hoursInSecretaries = value;
                    OnPropertyChanged(() => HoursInSecretaries);
                    Modified = true;
                }
            }
        }

        public bool ShowFolderRetentionInformationMessage
        {
            get
            {
                // True when either value exceeds 7: DaysInWip 8 with DaysInCompleted 3 gives true,
                // 7 and 7 gives false.
                return DaysInWip > 7 || DaysInCompleted > 7;
            }
        }

        public int MaxDays
        {
            get
            {
                // Exposed as an upper limit for binding; the DaysInWip and DaysInCompleted setters
                // do not clamp to it.
                return 31;
            }
        }
        public int MaxHours
        {
            get
            {
                // Exposed as an upper limit for binding; the HoursInSecretaries setter does not
                // clamp to it.
                return 168;
            }
        }
    }
}
