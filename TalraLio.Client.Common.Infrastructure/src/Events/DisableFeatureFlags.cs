using System;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    /// <summary>
    /// Client features that a running job (import, export) disables for its duration.
    /// </summary>
    [Flags]
    public enum DisableFeatureFlags
    {
        None = 0,
        OpenButton = 1,
        ExportButton = 2,
        SelmeriaExportImport = 4,
        Task = 8,
        Recorder = 16,
        All = OpenButton | ExportButton | SelmeriaExportImport | Task | Recorder,
        Settings = 32
    }
}
