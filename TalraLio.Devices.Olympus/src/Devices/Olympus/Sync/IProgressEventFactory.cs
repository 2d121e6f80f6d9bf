/*
 * Creates a progress event for a dictation and hands back a TaskCompletionSource<bool> whose Task
 * the caller can await.
 */
namespace TalraLio.Devices.Olympus.Sync
{
    internal interface IProgressEventFactory
    {
        Interop2.SoltaRel.OAProgressEvent CreateDeviceConversionProgressEvent(int dictationIndex, out System.Threading.Tasks.TaskCompletionSource<bool> completionSource);
    }
}
