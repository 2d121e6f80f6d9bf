/*
 * A native window with no visible role receives configuration-changed messages from the audio
 * notification object and turns them into SettingEvent calls. Each time the handle changes, any
 * registered previous handle is unregistered first, and then a non-zero new handle is registered.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using TalraLio.Client.Audio.Interfaces;
using TalraLio.Devices.Configuration.Enum;
using TalraLio.Interop2;

namespace TalraLio.Client.Audio.Settings
{
    [ExcludeFromCodeCoverage]
    internal class HiddenNotificationWindow : NativeWindow, IHiddenNotificationWindow, IDisposable
    {
        private readonly IBHAudioNotification _audioNotification;

        #region settingEvent
        private uint _hwnd;
        private bool _registered;
        /// <summary>
        /// Starts with an empty delegate, so WndProc can raise the event without a null check.
        /// </summary>
        public event EventHandler<SettingEventArgs> SettingEvent = delegate { };
        #endregion

        public HiddenNotificationWindow(IBHConfigurationFactory configurationFactory)
        {
            _audioNotification = configurationFactory.CreateAudioNotification();
        }
        protected override void OnHandleChange()
        {
            base.OnHandleChange();

            if (_registered)
            {
                _audioNotification.UnregisterNotificationWindow(_hwnd);
                _registered = false;
            }

            if (Handle != IntPtr.Zero)
            {
                // The handle is narrowed to 32 bits because registration and unregistration take a
                // uint.
                _hwnd = (uint)Handle.ToInt32();
                _audioNotification.RegisterNotificationWindow(_hwnd);
                _registered = true;
            }
        }

        protected override void WndProc(ref Message m)
        {
            // A message is raised only when its WParam is positive and shares at least one bit
            // with this mask. The WParam becomes the notification type and the LParam the value.
            const long options = 0x8040F;

            if (m.Msg == AudioNotifications.BHM_CONFIG_CHANGED)
            {
                if (m.WParam.ToInt32() > 0)
                {
                    if ((m.WParam.ToInt32() & options) != 0)
                    {
                        SettingEvent(this, new SettingEventArgs((InteractiveNotifications) m.WParam.ToInt32(), m.LParam.ToInt32()));
                    }
                }
            }

            // Every message, raised or not, is passed on to the base window procedure.
            base.WndProc(ref m);
        }

        public void Dispose()
        {
            _audioNotification.UnregisterNotificationWindow(_hwnd);
        }
    }
}
