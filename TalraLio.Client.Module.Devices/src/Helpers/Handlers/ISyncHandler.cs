/*
 * Contract for a disposable handler started with the dictation count.
 */
using System;

namespace TalraLio.Client.Module.Devices.Helpers.Handlers
{
    public interface ISyncHandler : IDisposable
    {
        void StartSync(int numberOfDictations);
    }
}
