/*
 * Plain holder for a sync batch's user id, timestamp, last resync time and optional last full
 * refresh time.
 */
using System;

namespace TalraLio.Client.API.Data.Model
{
    public class SyncHeader
    {
        public Guid UserId { get; set; }
        public long Timestamp { get; set; }
        public DateTime LastResync { get; set; }
        public DateTime? LastFullRefresh { get; set; }
    }
}
