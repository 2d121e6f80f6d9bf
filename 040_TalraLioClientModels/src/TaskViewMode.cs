using System;

namespace TalraLio.Client.Models
{
    /// <summary>
    /// Flags, so several modes can be combined; Unspecified is zero.
    /// </summary>
    [Flags]
    public enum TaskViewMode
    {
        Unspecified = 0,
        Playback = 1,
        Recording = 2,
        Proofing = 4,
        Split = 8
    }
}
