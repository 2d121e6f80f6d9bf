/*
 * Declares the WCF contract for shared utilities: identifier generation per key, audio settings,
 * service attributes and extended property values.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TalraLio.Core;
using TalraLio.WcfServices.Faults;

namespace TalraLio.WcfServices
{
    [ServiceContract]
    public interface IUtilitiesService
    {
        [OperationContract]
        [FaultContract(typeof(FaultException<BhErrorCodeFault>))]
        int GetNextIdentifier(string key);

        [OperationContract]
        [FaultContract(typeof(FaultException<BhErrorCodeFault>))]
        Dictionary<int, string> GetEnvironmentAudioSettings();

        /// <summary>
        /// The only operation here that names FaultException&lt;BhErrorCode&gt; rather than
        /// BhErrorCodeFault.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException<BhErrorCode>))]
        string GetServiceAttribute(string serviceAttributeName);
        
        [OperationContract]
        [FaultContract(typeof (FaultException<BhErrorCodeFault>))]
        IEnumerable<ExtendedPropertyValue> GetExtendedPropertyValues(Guid propertyGuid);
    }
}
