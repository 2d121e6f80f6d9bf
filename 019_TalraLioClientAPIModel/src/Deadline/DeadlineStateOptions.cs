using System;

namespace TalraLio.Client.API.Model.Deadline
{
    /// <summary>
    /// Flags, so one state may carry several at once.
    /// </summary>
    [Flags]
    public enum DeadlineStateOptions
    {
        None = 0,
        DefaultState = 1,
        MissedState = 2,
        DeliveredState = 4
    }
}
