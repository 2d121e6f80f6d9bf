/*
 * Creates IRecorderLauncher instances.
 */
using TalraLio.Client.Module.Recorder.Helpers;

namespace TalraLio.Client.Module.Recorder.Interfaces
{
    public interface IRecorderLauncherFactory
    {
        IRecorderLauncher Create();
    }
}
