/*
 * Flags enum for whether audio is protected, encrypted, both or neither.
 */
using System;

namespace TalraLio.Client.Module.Recorder.Constants
{
    [Flags]
    public enum AudioProtectionLevels
    {
        None = 0,
        Protected = 1,
        Encrypted = 2,
    }
}
