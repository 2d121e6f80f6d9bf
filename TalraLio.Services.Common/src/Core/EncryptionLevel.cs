/*
 * Flags for what is encrypted; None is 0, and Audio is currently the only flag.
 */
using System;

namespace TalraLio.Core
{
    [Flags]
    public enum EncryptionLevel
    {
        None = 0,
        Audio = 1
    }
}
