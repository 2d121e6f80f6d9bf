using System;
using System.Collections.Generic;
using System.ServiceModel;

using TalraLio.Services.Common.Faults;
using TalraLio.Services.Common.Model;

namespace TalraLio.Services.Common.Interfaces
{
    /// <summary>
    /// Defines the interface of a shared cache of <see cref="ServiceProvider"/> objects.  
    /// </summary>
    [ServiceContract(Namespace = "http://tempuri.org/")]
    public interface IServiceProviderService
    {
        /// <summary>
        /// Creates a new <see cref="ServiceProvider"/> object.
        /// </summary>
        /// <param name="provider">A <see cref="ServiceProvider"/>.</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        void Create(ServiceProvider provider);

        /// <summary>
        /// Updates the <see cref="ServiceProvider"/> object.
        /// </summary>
        /// <param name="provider">A <see cref="ServiceProvider"/>.</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        void Update(ServiceProvider provider);

        /// <summary>
        /// Deletes the <see cref="ServiceProvider"/> object with the specified id from the cache.
        /// </summary>
        /// <param name="providerId">The unique identifier of the service provider to delete.</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        void Delete(Guid providerId);
        
        /// <summary>
        /// Gets the <see cref="ServiceProvider"/> with the specified id from the cache. 
        /// </summary>
        /// <param name="providerId">The unique identifier of the service provider to retrieve.</param>
        /// <returns>A <see cref="ServiceProvider"/>.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        ServiceProvider GetServiceProvider(Guid providerId);

        /// <summary>
        /// Gets all <see cref="ServiceProvider">service providers</see> in the cache.
        /// </summary>
        /// <returns>A collection of <see cref="ServiceProvider">service providers</see>.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        IEnumerable<ServiceProviderRef> GetServiceProviders();
    }
}
