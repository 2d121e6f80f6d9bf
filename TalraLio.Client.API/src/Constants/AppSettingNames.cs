/*
 * Setting key strings in one static class; each constant's value matches its name except
 * ServiceRegistryBaseAddress, whose key is ServiceRegistryAddress.
 */
namespace TalraLio.Client.API.Constants
{
    public static class AppSettingNames
    {
        public const string ApiGatewayBaseAddress = "ApiGatewayBaseAddress";
        /// <summary>
        /// The key leaves out Base, so lookups through this constant read the
        /// ServiceRegistryAddress setting.
        /// </summary>
        public const string ServiceRegistryBaseAddress = "ServiceRegistryAddress";

        public const string Client = "Client";
        public const string MinReconnectInterval = "MinReconnectInterval";
        public const string MaxReconnectInterval = "MaxReconnectInterval";
        public const string SyncMessageBufferTimeout = "SyncMessageBufferTimeout";
        public const string SyncMessageBufferStartSyncTimeout = "SyncMessageBufferStartSyncTimeout";
        public const string EnableCompatibilityCheck = "EnableCompatibilityCheck";
        public const string RestTaskService = "RestTaskService";
    }
}
