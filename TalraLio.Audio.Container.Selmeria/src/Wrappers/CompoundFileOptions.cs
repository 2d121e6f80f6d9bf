using System;

namespace TalraLio.Audio.Container.Selmeria.Wrappers
{
    /// <summary>
    /// How an existing compound file is opened: read only, or for update (changes are written back
    /// on save).
    /// </summary>
    public enum CFSUpdateMode
    {
        ReadOnly,
        Update
    }

    /// <summary>
    /// Compound file options passed through the wrapper. OpenMcdf 3 (the served version) takes its
    /// own StorageModeFlags; the wrapper maps these onto them.
    /// </summary>
    [Flags]
    public enum CFSConfiguration
    {
        Default = 1,
        LeaveOpen = 16,
        NoValidationException = 8
    }
}
