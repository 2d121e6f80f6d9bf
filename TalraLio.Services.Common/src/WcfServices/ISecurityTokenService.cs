/*
 * Declares the WCF contract for issuing, checking and revoking security tokens built from a set of
 * claims. Every operation allows a caller's transaction to flow in.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TalraLio.Core.WCF.DataTypes.Security;
using TalraLio.WcfServices.Faults;

namespace TalraLio.WcfServices
{
    [ServiceContract]
    public interface ISecurityTokenService
    {
        /// <summary>
        /// The token is returned as a string and is created for a number of uses and an expiry
        /// date.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException<BhErrorCodeFault>))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        string GenerateSecurityToken(IEnumerable<BHSecurityClaim> requestedClaims, int uses, DateTime expiryDate);
        
        [OperationContract]
        [FaultContract(typeof(FaultException<BhErrorCodeFault>))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        BHSecurityTokenValidationResult ValidateToken(string tokenToValidate);

        /// <summary>
        /// Returns the same result type as ValidateToken for the same string input.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException<BhErrorCodeFault>))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        BHSecurityTokenValidationResult GetTokenDetails(string tokenToValidate);
        
        /// <summary>
        /// Removal is by claim rather than by token string.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException<BhErrorCodeFault>))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void RemoveSecurityTokenForClaim(BHSecurityClaim claimToRemove);
    }
}
