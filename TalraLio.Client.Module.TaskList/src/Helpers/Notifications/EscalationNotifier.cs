/*
 * Sends escalation alerts in the form chosen by the user's alert setting, as either one bundled
 * alert or one alert per task.
 */
using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Module.TaskList.Constants;
using System.Collections.Generic;

namespace TalraLio.Client.Module.TaskList.Helpers.Notifications
{
  public class EscalationNotifier : BaseNotifier, INotifyClient
  {
    private UserNotificationPreference _notificationPreference;

    public EscalationNotifier(ISession session, ITaskNotificationDispatcher taskNotificationDispatcher) : base(session, taskNotificationDispatcher)
    {

    }

    /// <summary>
    /// Supplies the setting key the base class uses for alert priority.
    /// </summary>
    protected override string PrioritySettingKey => UserSettingKeys.AlertPriority;

    public void Notify(IList<Task> tasks, Folder folder, bool firstNotification)
    {
      // Re-read from local settings on every call, as an int cast to the enum.
      _notificationPreference = (UserNotificationPreference)UserSettingsService.GetLocalSetting<int>(UserSettingKeys.AlertType);
      SendNotification(tasks, _notificationPreference, folder, firstNotification);
    }

    /// <summary>
    /// After login there is always one bundled login alert. Otherwise more than 3 tasks, for
    /// example 5, give one bundled alert with count 5, and 3 or fewer give one alert per task.
    /// </summary>
    protected override void DispatchDesktopNotifications(IList<Task> tasks, bool firstNotification, Folder folder)
    {
      if(firstNotification)
      {
        _taskNotificationDispatcher.DispatchBundledDesktopAlert(tasks.Count, folder, login: true);
      }
      else if(tasks.Count > 3)
      {
        _taskNotificationDispatcher.DispatchBundledDesktopAlert(tasks.Count, folder, login: false);
      }
      else
      {
        foreach(var task in tasks)
        {
          _taskNotificationDispatcher.DispatchTaskDesktopAlert(task);
        }
      }
    }

    /// <summary>
    /// Toasts are bundled only after login; otherwise each task gets its own toast, whatever the
    /// count.
    /// </summary>
    protected override void DispatchTaskNotifications(IList<Task> tasks, bool firstNotification, Folder folder)
    {
      if(firstNotification)
      {
        _taskNotificationDispatcher.DispatchBundledLoginToastAlert(tasks.Count, folder);
      }
      else
      {
        foreach(var task in tasks)
        {
          _taskNotificationDispatcher.DispatchNewTaskToastAlert(task);
        }
      }
    }
  }
}
