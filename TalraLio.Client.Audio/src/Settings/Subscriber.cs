/*
 * Holds a settings callback through a weak reference, so the subscription alone does not keep the
 * callback alive.
 */
namespace TalraLio.Client.Audio.Settings
{
    #region using directives

    using System;
    using Devices.Configuration.Enum;

    #endregion

    internal class Subscriber : ISubscriber
    {
        private readonly WeakReference<ISettingsChangedCallback> _callback; 

        public Subscriber(ISettingsChangedCallback callback)
        {
            _callback = new WeakReference<ISettingsChangedCallback>(callback);
        }

        /// <summary>
        /// Returns false once the callback has been collected, which tells Subscribers to mark this
        /// entry for removal. Otherwise the value is unboxed as int, so it must be a boxed int.
        /// </summary>
        public bool OnSettingsChanged(InteractiveNotifications notification, object value)
        {
            ISettingsChangedCallback callback;

            if (_callback == null || !_callback.TryGetTarget(out callback))
            {
                return false;
            }
            
            callback.SettingsChangedCallback(notification, (int) value);

            return true;
        }
    }
}
