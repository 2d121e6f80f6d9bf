/*
 * Bit flags for deadline states; DeadlineAction.Type tests MissedState (2) and DeliveredState (4),
 * and IsDefaultState is an alias of DefaultState (1).
 */
using System;

namespace TalraLio.Client.API.Model.Deadline
{
    [Flags]
    public enum DeadlineStateOptions
    {
        None = 0,
        DefaultState = 1,
        MissedState = 2,
        DeliveredState = 4,
        // Read by 024 and 040.
        IsDefaultState = DefaultState,
        DueDateLimit = 8,
        Timed = 16,
        NoDeadline = 32,
        OverriddenByManager = 64,
        Recordable = 128
    }
}
