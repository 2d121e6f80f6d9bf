using Unity;

namespace TalraLio.Client.API.Configuration
{
    /// <summary>
    /// The client API's process-wide container (ApiContainer and SessionProvider resolve from it),
    /// built once by the static constructor before first use: maps the API's interfaces to their
    /// implementations.
    /// </summary>
    public static partial class UnityConfiguration
    {
        public static IUnityContainer Container { get; set; }

        static UnityConfiguration()
        {
            Container = new UnityContainer();
            RegisterTypes(Container);
            // The API's own model maps (site data, email inboxes, reports...), made before any worker maps.
            DataMapperManager.Initialise();
        }
    }
}
