/*
 * Read-only facts about one split file: its name, task GUID and time in seconds.
 */
using System;
using TalraLio.Client.Common.Infrastructure.Helpers;

namespace TalraLio.Client.Infrastructure.Helpers
{
    public interface ISplitFileInfoWrapper
    {
        string FileName { get; }
        Guid TaskGuid { get; }
        uint TimeInSeconds { get; }
    }
}
