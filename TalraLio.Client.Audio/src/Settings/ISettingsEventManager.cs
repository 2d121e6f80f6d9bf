/*
 * Contracts for the settings notification pipeline: callbacks subscribe through the disposable
 * event manager and receive a cancellable token, a factory builds a subscriber per callback, and a
 * subscriber collection issues tokens, forwards notifications and can be cleaned.
 */
using TalraLio.Devices.Configuration.Enum;
using System;

namespace TalraLio.Client.Audio.Settings
{
    public interface ISettingsEventManager : IDisposable
    {
        ISettingsSubscriptionToken Subscribe(ISettingsChangedCallback callback);
    }

    public interface ISubscriber
    {
        bool OnSettingsChanged(InteractiveNotifications notification, object value);
    }

    public interface ISubscriberFactory
    {
        ISubscriber Create(ISettingsChangedCallback callback);
    }

    public interface ISubscribers
    {
        ISettingsSubscriptionToken New(ISettingsChangedCallback callback);

        void Notify(InteractiveNotifications notification, object value);

        void Clean();
    }
}
