/*
 * Connects the hidden notification window to the subscriber set. Each setting event is forwarded
 * to the subscribers, and entries whose callbacks are gone are purged afterwards. Subscribe hands
 * out tokens.
 */
using System;
using System.Windows.Forms;

namespace TalraLio.Client.Audio.Settings
{
    internal class SettingsEventManager : ISettingsEventManager, IDisposable
    {
        private readonly IHiddenNotificationWindow _notificationWindow;
        private readonly ISubscribers _subscribers;

        public SettingsEventManager(IHiddenNotificationWindow notificationWindow, ISubscribers subscribers)
        {
            _notificationWindow = notificationWindow;
            _subscribers = subscribers;
            _notificationWindow.SettingEvent += NotificationWindowOnSettingEvent;
            // The handler is attached before the handle is created, because creating the handle
            // registers the window for notifications.
            _notificationWindow.CreateHandle(new CreateParams());
        }

        private void NotificationWindowOnSettingEvent(object sender, SettingEventArgs eventArgs)
        {
            _subscribers.Notify(eventArgs.Notification, eventArgs.Value);
            // Clean runs after Notify so entries marked dead during this pass are removed.
            _subscribers.Clean();
        }

        public ISettingsSubscriptionToken Subscribe(ISettingsChangedCallback callback)
        {
            return _subscribers.New(callback);
        }

        public void Dispose()
        {
            _notificationWindow.SettingEvent -= NotificationWindowOnSettingEvent;
            _notificationWindow.Dispose();
        }
    }
}
