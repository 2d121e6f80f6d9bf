/*
 * Sync bookkeeping for a record: a commit flag, a timestamp, and the sync action, status, error
 * and options held as plain int, string and long values.
 */
using System;

namespace TalraLio.Client.API.Data.Model
{
    public interface ICommittable
    {
        bool DoCommit { get; set; }
        DateTime Timestamp { get; set; }
        int SyncAction { get; set; }
        int SyncStatus { get; set; }
        int? SyncErrorCode { get; set; }
        string SyncErrorMessage { get; set; }
        long SyncOptions { get; set; }
    }
}
