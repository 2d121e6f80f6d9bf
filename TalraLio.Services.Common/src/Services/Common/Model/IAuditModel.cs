/*
 * Read-only audit fields: an action code and who acted, an active flag, an effective period with
 * an optional end, and record timestamps.
 */
using System;

namespace TalraLio.Services.Common.Model
{
    public interface IAuditModel
    {
        int AuditId { get; }
        int Action { get; }
        Guid ActionById { get; }
        bool Active { get; }
        DateTimeOffset EffectiveFrom { get; }
        DateTimeOffset? EffectiveTo { get; }
        byte[] Timestamp { get; }
        DateTime AddedAt { get; }
        DateTime UpdatedAt { get; }
    }
}
