/*
 * Immutable pair of a notification type and its value, constructible only inside this assembly.
 * The hidden window puts the message's LParam int into the object-typed value, and Subscriber
 * later unboxes it as int.
 */
using System;
using TalraLio.Devices.Configuration.Enum;

namespace TalraLio.Client.Audio.Settings
{
    public class SettingEventArgs : EventArgs
    {
        private readonly InteractiveNotifications _notification;
        private readonly object _value;

        internal SettingEventArgs(InteractiveNotifications notification, object value)
        {
            _notification = notification;
            _value = value;
        }

        public InteractiveNotifications Notification => _notification;

        public object Value => _value;
    }
}
