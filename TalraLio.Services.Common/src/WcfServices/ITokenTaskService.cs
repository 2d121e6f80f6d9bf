/*
 * Declares a session-based WCF contract for submitting a speech recognition correction for a task,
 * authorised by a token string.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Security;
using TalraLio.WcfServices.Faults;

namespace TalraLio.WcfServices
{
    [ServiceContract(SessionMode = SessionMode.Required)]
    public interface ITokenTaskService
    {
        [OperationContract]
        [FaultContract(typeof(FaultException<BhErrorCodeFault>))]
        [FaultContract(typeof (MessageSecurityException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        bool SubmitSpeechRecognitionCorrection(string token, Guid taskId, string correctionText);
    }
}
