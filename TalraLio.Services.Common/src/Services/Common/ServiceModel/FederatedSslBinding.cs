/*
 * Federated binding that always uses transport security and no client certificate, and lets the
 * caller choose reliable sessions, message ordering and a larger receive limit.
 */
using System.ServiceModel.Channels;
using System.ServiceModel.Security.Tokens;
using TransferMode=System.ServiceModel.TransferMode;

namespace TalraLio.Services.Common.ServiceModel
{
    public class FederatedSslBinding : FederatedBinding
    {
        public FederatedSslBinding(
            ConnectionPoolSettings connectionPoolSettings,
            IssuedSecurityTokenParameters issuedSecurityTokenParameters,
            TransferMode transferMode,
            bool reliableSession,
            bool orderedMessages,
            int connectionBufferSize,
            bool extendReceiveTimeout,
            bool extendSendTimeout,
            bool enableTransactionFlow,
            int maxReceivedMessageSize)
            : base(false, connectionPoolSettings, issuedSecurityTokenParameters, true, enableTransactionFlow, transferMode, extendReceiveTimeout, extendSendTimeout, connectionBufferSize)
        {
            // Set after the base constructor, which turns reliable sessions off.
            ReliableSessionEnabled = reliableSession;
            OrderedMessagesEnabled = orderedMessages;
            // Can only raise the limit: a value below the base default, such as 1000, leaves the
            // default in place.
            MaxReceivedMessageSize = maxReceivedMessageSize > MaxReceivedMessageSize ? maxReceivedMessageSize : MaxReceivedMessageSize;
        }
    }
}
