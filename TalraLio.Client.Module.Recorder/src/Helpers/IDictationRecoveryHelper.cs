/*
 * Runs a single parameterless check for dictations that need recovery.
 */
namespace TalraLio.Client.Module.Recorder.Helpers
{
    public interface IDictationRecoveryHelper
    {
        void CheckForDictationsRequiringRecovery();
    }
}
