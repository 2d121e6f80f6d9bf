/*
 * Holds the scope name strings for the platform's APIs as compile-time constants, so every caller
 * uses the same spelling of each scope.
 */
namespace TalraLio.Services.Common
{
    public class ApiScopes
    {
        public const string SecurityBroker = "talralio.securitybroker";

        public const string Services = "talralio.services";
        
        public const string SyncServer = "talralio.syncserver";
        
        public const string MobileGateway = "talralio.mobilegateway";

        public const string ProvisioningApi = "provisioning.manage";
    }
}
