/*
 * Federated binding with transport security, buffered transfer, no transaction flow, reliable
 * sessions on and an unlimited receive timeout. Its TCP element raises the message limit to 64 MB
 * and turns off port sharing.
 */
using System.ServiceModel.Channels;
using System.ServiceModel.Security.Tokens;
using static System.TimeSpan;
using TransferMode = System.ServiceModel.TransferMode;

namespace TalraLio.Services.Common.ServiceModel
{
    public class SyncServiceBinding : FederatedBinding
    {
        public SyncServiceBinding(
            bool requiresClientCertificate,
            ConnectionPoolSettings settings,
            IssuedSecurityTokenParameters issuedSecurityTokenParameters)
            : base(requiresClientCertificate, settings, issuedSecurityTokenParameters, true, false, TransferMode.Buffered, false, false)
        {
            // TimeSpan.MaxValue keeps idle sessions from timing out on receive.
            ReceiveTimeout = MaxValue; // Allow for infinite
            TransactionFlowEnabled = false;
            ReliableSessionEnabled = true; // Enable Reliable sessions
        }

        protected override TcpTransportBindingElement CreateTransportBindingElement()
        {
            var binding = base.CreateTransportBindingElement();
            // 4096 * 4096 * 4 = 67,108,864 bytes; MaxBufferSize must match it in buffered mode.
            binding.MaxReceivedMessageSize = 4096 * 4096 * 4; // 64 MB
            binding.MaxBufferSize = 4096 * 4096 * 4;
            binding.PortSharingEnabled = false; // The service will not share the TCP Socket
            return binding;
        }
    }
}
