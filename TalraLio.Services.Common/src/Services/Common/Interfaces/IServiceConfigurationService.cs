namespace TalraLio.Services.Common.Interfaces
{
    using TalraLio.Services.Common.Faults;
    using TalraLio.Services.Common.Model;
    using System;
    using System.ServiceModel;

    using TalraLio.Services.Common.Model.ServiceConfiguration;

    /// <summary>
    /// ServiceAdminUi service interface.
    /// </summary>
    [ServiceContract(Namespace = "http://tempuri.org/")]
    public interface IServiceConfigurationService
    {
        /// <summary>
        /// Registers a service by GUID.  Will create a service settings record if one does not exist
        /// </summary>
        /// <param name="serviceId">This is the service providers guid</param>
        /// <param name="serviceType">This is an integer in ClientApplicationType.  It is passed as an int to satisfy the SOA constraint that Enums do not map to contracts</param>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract]
        ServiceSettings RegisterService(Guid serviceId, int serviceType);

        /// <summary>
        /// Activates a service by GUID.
        /// </summary>
        /// <param name="serviceId">This is the service providers guid</param>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract]
        bool ActivateService(Guid serviceId);

        /// <summary>
        /// Unregisters a service by GUID.
        /// </summary>
        /// <param name="serviceId">This is the service providers guid</param>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract]
        void UnRegisterService(Guid serviceId);

        /// <summary>
        /// Registers a client service specific configuration and returns the registration result.
        /// </summary>
        /// <param name="serviceConfiguration">The service that wants to be registered.</param>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract(Name = "RegisterServiceConfiguration")]
        Model.ServiceConfiguration.RegisterServiceResult RegisterService(Model.ServiceConfiguration.ServiceConfiguration serviceConfiguration);
    }
}
