namespace TalraLio.Client.Module.Recorder.Helpers
{
    /// <summary>
    /// Keeps the recorder launcher in step with sign-in, rights, device settings and open tasks
    /// (RecorderLauncherManager works through its event subscriptions; the module resolves it once).
    /// </summary>
    public interface IRecorderLauncherManager
    {
    }
}
