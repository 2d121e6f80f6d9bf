namespace TalraLio.Client.Shell.ViewModel
{
    /// <summary>The running application as the shell's view model ends it (ApplicationWrapper).</summary>
    public interface IApplication
    {
        void Shutdown();
    }
}
