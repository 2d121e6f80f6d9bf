/*
 * Kinds of service account, with values counting up from SecurityBrokerService = 1.
 */
namespace TalraLio.NetCommon
{
    public enum ServiceUserType
    {
        SecurityBrokerService = 1,

        EmailExchangeService,

        /// <summary>
        /// Obsolete members keep their slots, so removing them would shift every implicit value
        /// after them.
        /// </summary>
        [System.Obsolete("No longer in use")]
        TimeCaptureService,

        [System.Obsolete("No longer in use")]
        ServiceProviderService,

        [System.Obsolete("No longer in use")]
        ServiceProviderClient,

        ExternalWorkflowService,

        WorkflowEscalations,

        ScribeTech,

        /// <summary>
        /// This is pinned at 10: the members above run 1 to 8, so 9 is unused, and the members
        /// after it run 11 to 19.
        /// </summary>
        TranscriptionServer = 10,

        GatewayService,

        FileService,

        MobileGatewayService,

        TaskSplitService,

        UserPortal,

        ScimClient,

        SpeechKitService,

        DirectoryServices,

        MonitorService
    }
}
