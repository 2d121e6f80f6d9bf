/*
 * Bit flags describing how a deadline action behaves; values combine, for example
 * Invokable|Revisit is 6.
 */
using System;

namespace TalraLio.Client.API.Model.Deadline
{
    [Flags]
    public enum DeadlineActionOptions
    {
        None = 0,
        RequiresDeadline = 1,
        Invokable = 2,
        Revisit = 4,
        // Read by 024 and 040.
        NoNowTaskCreation = 8,
        ShouldModifyOtherTasks = 16,
        CarbonCopyAction = 32
    }
}
