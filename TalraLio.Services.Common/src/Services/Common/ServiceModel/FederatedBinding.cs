/*
 * Net.tcp binding whose message security uses a token from an issuer described by
 * IssuedSecurityTokenParameters. With UseTransportSecurity the issued token is carried over an SSL
 * stream upgrade. Without it there is no stream upgrade, and the issued token secures an SSL-style
 * exchange inside secure conversation. The constructor sets 50-second timeouts (10 minutes for
 * send or receive when asked), turns reliable sessions off and stores the transfer mode, buffer
 * size and a large receive limit. CreateTransportBindingElement then copies these values and the
 * pool settings onto the TCP element.
 */
using System;
using System.ServiceModel.Channels;
using System.ServiceModel.Security.Tokens;
using static System.TimeSpan;
using System.Xml;
using TransferMode = System.ServiceModel.TransferMode;
using System.ServiceModel;
using System.ServiceModel.Security;

namespace TalraLio.Services.Common.ServiceModel
{
    public class FederatedBinding : TalraLioBinding
    {
        /// <summary>
        /// Required: the constructor throws ArgumentNullException on null, and both branches of
        /// CreateMessageSecurity pass it on unchanged.
        /// </summary>
        private readonly IssuedSecurityTokenParameters _issuedSecurityTokenParameters;
        /// <summary>
        /// Read each time the elements are built, so changing it after construction switches
        /// between the two security layouts.
        /// </summary>
        public bool UseTransportSecurity { get; set; }
        internal TransferMode TransferMode { get; }
        internal int BufferSize { get; }
        /// <summary>
        /// Caps both MaxReceivedMessageSize and MaxBufferSize on the TCP element; subclasses may
        /// raise it after this constructor has set its default.
        /// </summary>
        protected int MaxReceivedMessageSize { get; set; }

        public FederatedBinding(bool requiresClientCertificate,
            ConnectionPoolSettings settings,
            IssuedSecurityTokenParameters issuedSecurityTokenParameters,
            bool useTransportSecurity,
            bool enableTransactionFlow,
            TransferMode transferMode,
            bool extendReceiveTimeout,
            bool extendSendTimeout)
            : this(requiresClientCertificate, settings, issuedSecurityTokenParameters, useTransportSecurity, enableTransactionFlow, transferMode, extendReceiveTimeout, extendSendTimeout, DefaultConnectionBufferSizeInBytes)
        {
        }

        /// <summary>
        /// requiresClientCertificate goes to the base class, but this class overrides both
        /// CreateMessageSecurity and CreateStreamUpgradeBindingElement, so security here follows
        /// UseTransportSecurity instead.
        /// </summary>
        public FederatedBinding(bool requiresClientCertificate,
                                ConnectionPoolSettings settings,
                                IssuedSecurityTokenParameters issuedSecurityTokenParameters,
                                bool useTransportSecurity,
                                bool enableTransactionFlow,
                                TransferMode transferMode,
                                bool extendReceiveTimeout,
                                bool extendSendTimeout,
                                int connectionBufferSize)
            : base(requiresClientCertificate, settings)
        {
            UseTransportSecurity = useTransportSecurity;
            OpenTimeout = FromSeconds(DefaultTimeoutInSeconds);
            // For example, extendSendTimeout true gives 10 minutes and false gives 50 seconds; the
            // open timeout is always 50 seconds.
            SendTimeout = extendSendTimeout ? ExtendedSendTimeout : FromSeconds(DefaultTimeoutInSeconds);
            ReceiveTimeout = extendReceiveTimeout ? ExtendedReceiveTimeout : FromSeconds(DefaultTimeoutInSeconds);
            _issuedSecurityTokenParameters = issuedSecurityTokenParameters ?? throw new ArgumentNullException(nameof(issuedSecurityTokenParameters));
            TcpConnectionPoolSettings = settings;
            TransactionFlowEnabled = enableTransactionFlow;
            // Overrides whatever the base set; SyncServiceBinding and FederatedSslBinding change
            // it again after this runs.
            ReliableSessionEnabled = false;
            MaxReceivedMessageSize = 269484032;
            TransferMode = transferMode;
            BufferSize = connectionBufferSize;
        }

        protected override TcpTransportBindingElement CreateTransportBindingElement()
        {
            // Starts from the base TCP defaults, then replaces size, port sharing, transfer mode
            // and buffer size with this binding's values.
            var binding = base.CreateTransportBindingElement();
            binding.MaxReceivedMessageSize = MaxReceivedMessageSize;
            // In buffered mode WCF requires MaxBufferSize to equal MaxReceivedMessageSize, so both
            // take the same value.
            binding.MaxBufferSize = MaxReceivedMessageSize;
            binding.PortSharingEnabled = true;
            binding.TransferMode = TransferMode;
            binding.ConnectionBufferSize = BufferSize;
            // Same pool mapping as the base: one Timeout value feeds both the idle and the lease
            // timeout.
            if (TcpConnectionPoolSettings != null)
            {
                var poolSettings = binding.ConnectionPoolSettings;
                poolSettings.GroupName = TcpConnectionPoolSettings.Name;
                poolSettings.MaxOutboundConnectionsPerEndpoint = TcpConnectionPoolSettings.MaxSize;
                poolSettings.IdleTimeout = TcpConnectionPoolSettings.Timeout;
                poolSettings.LeaseTimeout = TcpConnectionPoolSettings.Timeout;
            }
            return binding;
        }

        protected override SecurityBindingElement CreateMessageSecurity()
        {
            if (UseTransportSecurity)
            {
                // Transport branch: the issued token is carried over the SSL stream that
                // CreateStreamUpgradeBindingElement adds.
                return SecurityBindingElement.CreateIssuedTokenOverTransportBindingElement(_issuedSecurityTokenParameters);
            }

            // Message branch: the issued token secures an SSL-style exchange in which the
            // signature is also encrypted, and the result is wrapped in secure conversation so
            // later messages use a session token.
            var binding = SecurityBindingElement.CreateIssuedTokenForSslBindingElement(_issuedSecurityTokenParameters);
            binding.MessageProtectionOrder = MessageProtectionOrder.SignBeforeEncryptAndEncryptSignature;

            return SecurityBindingElement.CreateSecureConversationBindingElement(binding);
        }

        protected override StreamUpgradeBindingElement CreateStreamUpgradeBindingElement()
        {
            if (UseTransportSecurity)
            {
                return new SslStreamSecurityBindingElement();
            }

            // Null makes TalraLioBinding.CreateBindingElements skip the stream upgrade, leaving
            // protection to the message security element.
            return null;
        }

        protected override MessageEncodingBindingElement CreateEncodingBindingElement()
        {
            // Depth stays at 32, while the string, array, bytes-per-read and name table limits are
            // set to int.MaxValue, so message size is bounded by the transport's
            // MaxReceivedMessageSize instead.
            return new BinaryMessageEncodingBindingElement
            {
                ReaderQuotas =
                    new XmlDictionaryReaderQuotas
                    {
                        MaxDepth = 32,
                        MaxStringContentLength = int.MaxValue,
                        MaxArrayLength = int.MaxValue,
                        MaxBytesPerRead = int.MaxValue,
                        MaxNameTableCharCount = int.MaxValue
                    }
            };
        }
    }
}
