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
        Split = 8,

        // More modes the recorder (017) sets and tests, each its own bit, and its other name for
        // Recording.
        Modal = 16,
        HasTranscription = 32,
        Inbox = 64,
        LocalDrafts = 128,
        Others = 256,
        Readonly = 512,
        Edit = 1024,
        LocalSplitMode = 2048,
        Record = Recording
    }
}
