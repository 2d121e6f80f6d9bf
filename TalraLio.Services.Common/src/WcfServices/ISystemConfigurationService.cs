/*
 * Declares the WCF contract for reading system configuration: portal and API gateway addresses,
 * identity and authentication providers, and the site mode. Each call declares BhErrorCodeFault.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TalraLio.Core.IdentityProviders;
using TalraLio.Core.Identity;
using TalraLio.WcfServices.Faults;

namespace TalraLio.WcfServices
{
    [ServiceContract]
    public interface ISystemConfigurationService
    {
        /// <summary>
        /// Only this operation allows a caller's transaction to flow in.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException<BhErrorCodeFault>))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        Uri GetUserPortalAddress();

        [OperationContract]
        [FaultContract(typeof(FaultException<BhErrorCodeFault>))]
        Uri GetApiGatewayBaseAddress();

        [OperationContract]
        [FaultContract(typeof(FaultException<BhErrorCodeFault>))]
        IdentityProvider GetIdentityProvider();

        /// <summary>
        /// Returns every provider, while GetIdentityProvider returns a single one.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException<BhErrorCodeFault>))]
        IEnumerable<IdentityProvider> GetIdentityProviders();

        /// <summary>
        /// The site mode is returned as a plain int, not an enum.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException<BhErrorCodeFault>))]
        int GetSiteMode();

        [OperationContract]
        [FaultContract(typeof (FaultException<BhErrorCodeFault>))]
        IEnumerable<AuthenticationProvider> GetAuthenticationProviders();
    }
}
