using TalraLio.Client.API;
using TalraLio.Client.Common.Configuration;

namespace TalraLio.Client.Shell.Initialisation
{
    /// <summary>
    /// What the start hands on between its steps: UnityRegistrationManager.RegisterAll sets the configuration
    /// editor and the session it registered, so the bootstrapper reads them afterwards.
    /// </summary>
    public interface IBootstrapperContext
    {
        IConfigEditor ConfigEditor { get; set; }

        ISession Session { get; set; }
    }

    public class BootstrapperContext : IBootstrapperContext
    {
        public IConfigEditor ConfigEditor { get; set; }

        public ISession Session { get; set; }
    }
}
