using Unity;

namespace TalraLio.Client.Shell.Initialisation
{
    /// <summary>Fills the application's container at startup (UnityRegistrationManager).</summary>
    public interface IUnityRegistrationManager
    {
        void RegisterAll(IUnityContainer unityContainer, IBootstrapperContext context);
    }
}
