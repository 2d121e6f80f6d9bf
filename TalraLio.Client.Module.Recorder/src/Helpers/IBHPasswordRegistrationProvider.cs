using TalraLio.Interop2;

namespace TalraLio.Client.Module.Recorder.Helpers
{
    /// <summary>
    /// Provider of a password registration instance.
    /// </summary>
    public interface IBHPasswordRegistrationProvider
    {
        /// <summary>
        /// Gets the password registration instance.
        /// </summary>
        /// <returns>The password registration instance.</returns>
        IBHPasswordRegistration GetRegistration();
    }
}
