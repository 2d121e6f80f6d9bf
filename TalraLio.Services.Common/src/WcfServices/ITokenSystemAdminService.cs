/*
 * Declares a WCF contract that returns speech recognition text command group settings to a caller
 * who presents a token string.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Security;
using TalraLio.Core;
using TalraLio.WcfServices.Faults;

namespace TalraLio.WcfServices
{
    [ServiceContract]
    public interface ITokenSystemAdminService
    {
        /// <summary>
        /// MessageSecurityException is declared alongside BhErrorCodeFault.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException<BhErrorCodeFault>))]
        [FaultContract(typeof (MessageSecurityException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        List<TextCommandGroupSetting> GetSpeechRecognitionTextCommandGroupSettingsWithToken(string token);
    }
}
