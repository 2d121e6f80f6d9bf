/*
 * Adapts file-control progress callbacks to the sync control and to a task that ConversionHelper
 * waits on. Begin reports 0 percent and Progress reports the per-file percentage for this
 * dictation, ignoring the total. End completes the task, while an error faults it so the waiting
 * conversion throws.
 */
using System;
using System.Threading.Tasks;
using TalraLio.Devices.CommonInterfaces;
using TalraLio.Interop2.SoltaRel;

namespace TalraLio.Devices.Olympus.Sync
{
    internal class DeviceConversionProgressEvent : OAProgressEvent, IOAProgressEvent
    {
	    private readonly IBHSyncControl _syncControl;
	    private readonly TaskCompletionSource<bool> _completionSource;
	    private readonly int _dictationIndex;

	    public DeviceConversionProgressEvent(IBHSyncControl syncControl, TaskCompletionSource<bool> completionSource, int dictationIndex)
	    {
		    _syncControl = syncControl;
		    _completionSource = completionSource;
		    _dictationIndex = dictationIndex;
	    }

	    public void Begin()
	    {
		    _syncControl.DownloadProgress(0, (uint)_dictationIndex);
	    }

	    public void End()
	    {
		    // TrySetResult ignores the call if the task has already finished.
		    _completionSource.TrySetResult(true);
	    }

	    public void Progress(OAFile pOAFile, uint percentSingle, uint percentTotal)
	    {
		    _syncControl.DownloadProgress(percentSingle, (uint)_dictationIndex);
	    }

	    public void FileControlError(OAFile pOAFile, oaOperationCode opCode, int result)
	    {
		    // The message carries the file name and operation code; the numeric result is not
		    // included.
		    _completionSource.SetException(new Exception($"Failed to convert audio file - {pOAFile.FileName} ({opCode})"));
	    }
    }
}
