namespace TalraLio.Client.Module.Recorder.Events
{
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Represents an event argument for when the dock is done loading.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class DockManagerLoadedEventArgs
    {
    }
}
