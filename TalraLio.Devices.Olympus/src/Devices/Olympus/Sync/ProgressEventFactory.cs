/*
 * Builds a conversion progress event for a dictation index. Each call creates a fresh
 * TaskCompletionSource and gives it both to the event and, through the out parameter, to the
 * caller, so every conversion has its own completion source.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using TalraLio.Interop2.SoltaRel;

namespace TalraLio.Devices.Olympus.Sync
{
    [ExcludeFromCodeCoverage]
    internal class ProgressEventFactory : IProgressEventFactory
    {
        private readonly CommonInterfaces.IBHSyncControl _syncControl;

        internal ProgressEventFactory(CommonInterfaces.IBHSyncControl syncControl)
        {
            _syncControl = syncControl;
        }

        public OAProgressEvent CreateDeviceConversionProgressEvent(int dictationIndex, out TaskCompletionSource<bool> completionSource)
        {
            completionSource = new TaskCompletionSource<bool>();
            return new DeviceConversionProgressEvent(_syncControl, completionSource, dictationIndex);
        }
    }
}
