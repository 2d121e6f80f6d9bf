/*
 * Flags for customer account state. Active is 0, meaning no flags are set, so HasFlag(Active) is
 * always true.
 */
using System;

namespace TalraLio.Core
{
    [Flags]
    public enum CustomerAccountStatus
    {
        Active = 0,
        Cancelled = 1,
        Suspended = 2,
        TrialExpired = 4,
        TrialInProgress = 8
    }
}
