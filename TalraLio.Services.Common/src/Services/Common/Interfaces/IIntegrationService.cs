namespace TalraLio.Services.Common.Interfaces
{
    using System;
    using System.Collections.Generic;
    using System.ServiceModel;
    using System.ServiceModel.Web;

    using TalraLio.Services.Common.Faults;
    using TalraLio.Services.Common.Model;

    /// <summary>
    /// IIntegrationService interface. Defines access to the integration configurations.
    /// </summary>
    [ServiceContract]
    public interface IIntegrationService
    {
        /// <summary>
        /// Get and merges the latest configurations for the given integration point identifiers.
        /// </summary>
        /// <param name="integrationIds">The integration configuration GUIDs.</param>
        /// <returns>An enumeration of the integration configurations loaded from the database.</returns>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract]
        IEnumerable<IntegrationConfig> GetIntegrationConfigurations(
            IEnumerable<Guid> integrationIds);

        /// <summary>
        /// Gets the configurations for the integration.
        /// </summary>
        /// <param name="companyGuid">The configuration unique identifier.</param>
        /// <returns>The configurations.</returns>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract]
        IEnumerable<IntegrationConfig> Get(Guid? companyGuid);

        /// <summary>
        /// Updates the configurations.
        /// </summary>
        /// <param name="configs">The configurations.</param>
        [FaultContract(typeof(ServiceFault))]
        [OperationContract]
        void Update(IEnumerable<IntegrationConfig> configs);
    }
}
