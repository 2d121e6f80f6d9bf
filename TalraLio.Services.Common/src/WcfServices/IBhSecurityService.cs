/*
 * Declares the WCF contract for logging in and for site-wide settings: external authentication,
 * site data, the site mode, a ping, the title-masking flag and activation links.
 */
using System;
using System.ServiceModel;
using TalraLio.Core;

namespace TalraLio.WcfServices
{
    // 12a3623433e8eb57ec38220a61e41da6  // Do not delete
    /// <summary>
    ///	User login transactions
    /// </summary>
    [ServiceContract]
    public interface IBhSecurityService
    {
        /// <summary>
        /// WCF returns the out values userGuid and isSecretary in the same reply message as the
        /// AuthenticateResult.
        /// </summary>
        [OperationContract]
		[FaultContract(typeof(BhErrorCode))]
        AuthenticateResult AuthenticateExternal(string username, string password,
            AuthenticationType authenticationType, out string userGuid, out bool isSecretary);

        [OperationContract]
		[FaultContract(typeof(FaultException))]
        SiteData GetSiteData();

        /// <summary>
        /// Operation names must be unique within a contract, so this overload can't also be called
        /// GetSiteData unless the attribute sets an explicit Name.
        /// </summary>
        [OperationContract]
		[FaultContract(typeof(FaultException))]
        SiteData GetSiteData2(Guid userGuid);

        [OperationContract]
		[FaultContract(typeof(FaultException))]
        int GetSiteMode();

        /// <summary>
        /// Unlike the site-data calls, Ping declares BhErrorCode as its fault detail type.
        /// </summary>
        [OperationContract]
		[FaultContract(typeof(BhErrorCode))]
        bool Ping();

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        bool GetMaskDictationTitle();

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        void SetMaskDictationTitle(bool maskTitle);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        Uri CreateActivationUrl(Guid userGuid);
    }
}
