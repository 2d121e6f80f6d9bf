/*
 * Settings page model for one local preference: whether the task list turns off automatic
 * scrolling. Refresh reads the stored local setting into the property, and Save writes the
 * property back and clears Modified.
 */
using TalraLio.Client.API;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure.Commands;
using TalraLio.Client.Common.Infrastructure.Properties;
using TalraLio.Client.Common.Infrastructure.ViewModel;
using TalraLio.Client.Module.TaskList.Constants;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Module.TaskList.ViewModel
{
    public class TaskGridPreferencesViewModel : SettingsViewModelBase, ITaskGridPreferencesViewModel
    {
        private readonly IUserSettingsService _userSettingsService;
        private bool _disableAutoScroll;

        public TaskGridPreferencesViewModel(ISession session, IEventAggregator eventAggregator)
            : base(eventAggregator)
        {
            _userSettingsService = session.GetService<IUserSettingsService>();
        }

        public bool DisableAutoScroll
        {
            get => _disableAutoScroll;
            set
            {
                // Modified is set only when SetProperty reports an actual change, so assigning the
                // same value leaves it untouched.
                if (SetProperty(ref _disableAutoScroll, value))
                {
                    Modified = true;
                }
            }
        }

        protected override void Refresh()
        {
            // Assigning through the property means a stored value that differs from the current
            // one also sets Modified.
            DisableAutoScroll = _userSettingsService.GetLocalSetting<bool>(UserSettingKeys.DisableTaskListAutoScroll);
        }

        protected override void Save(SaveSettingsEventArgs args)
        {
            _userSettingsService.SetLocalSetting(UserSettingKeys.DisableTaskListAutoScroll, DisableAutoScroll);
            Modified = false;
        }

        /// <summary>
        /// No subscriptions are made in this class, so there is nothing to release.
        /// </summary>
        protected override void Unsubscribe()
        {
        }


    }
}
