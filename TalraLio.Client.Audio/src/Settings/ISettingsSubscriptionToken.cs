/*
 * Disposable handle for one settings subscription, identified by a GUID and cancellable.
 */
using System;

namespace TalraLio.Client.Audio.Settings
{
    public interface ISettingsSubscriptionToken : IDisposable
    {
        Guid Identifier { get; }

        void Cancel();
    }
}
