/*
 * Session-based contract taking commands as one XML string, with a Secure form that adds an
 * IdentityToken in front.
 */
using System.ServiceModel;

using TalraLio.Core;

namespace TalraLio.WcfServices
{
    [ServiceContract(SessionMode = SessionMode.Required)]
    public interface IBhDispatcherService
    {
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        void SubmitTransaction(string xmlCommands);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        void SubmitTransactionSecure(IdentityToken identityToken, string xmlCommands);

    }
}
