/*
 * Reads a split voice file part's file name, length in seconds and task GUID from an
 * IBHSplitFileInfo once, in the constructor. The properties then return those cached values.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using TalraLio.Interop2;

namespace TalraLio.Client.Infrastructure.Helpers
{
    /// <summary>
    ///   Wraps the information about one part of a split voice file.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class SplitFileInfoWrapper : ISplitFileInfoWrapper
    {
        private string _fileName;

        private Guid _taskGuid;

        private uint _timeInSeconds;

        public SplitFileInfoWrapper(IBHSplitFileInfo splitFileInfo)
        {
            // The three getters are called only here, and no reference to splitFileInfo is kept
            // after construction.
            splitFileInfo.GetFileName(out _fileName);
            splitFileInfo.GetTimeInSeconds(out _timeInSeconds);
            splitFileInfo.GetTaskGuid(out _taskGuid);
        }

        public string FileName
        {
            get { return _fileName; }
        }

        public Guid TaskGuid
        {
            get { return _taskGuid; }
        }

        public uint TimeInSeconds
        {
            get { return _timeInSeconds; }
        }
    }
}
