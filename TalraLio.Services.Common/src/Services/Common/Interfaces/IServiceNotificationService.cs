/*
 * Declares a WCF service contract that creates, reads, updates and deletes ServiceNotification
 * records. It is published under the Namespaces.TalraLio XML namespace.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

using TalraLio.Services.Common.Faults;
using TalraLio.Services.Common.Model;
using TalraLio.Services.Shared.Model;

namespace TalraLio.Services.Common.Interfaces
{
	[ServiceContract(Namespace = Namespaces.TalraLio)]
    public interface IServiceNotificationService
    {
        [OperationContract]
        ServiceNotification Create(ServiceNotification notification);

        /// <summary>
        /// Looks a notification up by its type plus an optional company id, so null is a valid
        /// companyId. No operation here declares a FaultContract.
        /// </summary>
        [OperationContract]
        ServiceNotification Get(ServiceNotificationType type, Guid? companyId);

        [OperationContract]
        ServiceNotification Update(ServiceNotification notification);

        [OperationContract]
        void UpdateList(IEnumerable<ServiceNotification> notifications);

        [OperationContract]
        void Delete(ServiceNotification notification);
    }
}
