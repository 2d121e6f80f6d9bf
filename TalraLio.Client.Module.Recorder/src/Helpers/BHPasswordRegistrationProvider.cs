using TalraLio.Interop2;

namespace TalraLio.Client.Module.Recorder.Helpers
{
    /// <summary>
    /// Hands out the recorder's password manager (the BHPasswordManager coclass) as its registration interface.
    /// </summary>
    public class BHPasswordRegistrationProvider : IBHPasswordRegistrationProvider
    {
        public IBHPasswordRegistration GetRegistration()
        {
            return new BHPasswordManagerClass();
        }
    }
}
