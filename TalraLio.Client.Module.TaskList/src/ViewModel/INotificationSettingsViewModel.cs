/*
 * Notification settings: a list of priorities with one chosen for task notifications and one for
 * alerts, a delivery preference for each, alert availability, and an on-top switch.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using TalraLio.Client.API.Model;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Module.TaskList.Helpers;

namespace TalraLio.Client.Module.TaskList.ViewModel
{
    public interface INotificationSettingsViewModel : ISettingsContentViewModel, INotifyPropertyChanged
    {
        ObservableCollection<Priority> Priorities { get; }

        Priority SelectedTaskNotificationPriority { get; set; }

        Priority SelectedAlertPriority { get; set; }
        bool IsAlertsAvailable { get; }
        /// <summary>
        /// Specified and Mixed share the value 0, so either name reads back as the same setting.
        /// </summary>
        UserNotificationPreference SelectedTaskNotificationSetting { get; set; }
        UserNotificationPreference SelectedAlertsSetting { get; set; }
        bool ShowNotificationsOnTop { get; set; }
    }
}
