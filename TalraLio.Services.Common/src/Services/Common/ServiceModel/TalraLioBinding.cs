/*
 * Base net.tcp binding that assembles its channel stack from overridable factory methods.
 * CreateBindingElements adds an optional reliable session, optional transaction flow, and message
 * security and stream upgrade when their factories return non-null. Binary encoding follows, with
 * the TCP transport last. Subclasses change the stack by overriding those factories and by setting
 * the public flags before the binding is used. By default a required client certificate selects
 * secure conversation over SSL negotiation with no stream upgrade; otherwise the stack gets an SSL
 * stream upgrade and no message security.
 */
using static System.TimeSpan;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Security;

namespace TalraLio.Services.Common.ServiceModel
{
    public class TalraLioBinding : Binding
    {
        /// <summary>
        /// Shared with subclasses, which also use the 10-minute extended send and receive timeouts
        /// below.
        /// </summary>
        public const int DefaultTimeoutInSeconds = 50;
        public static readonly System.TimeSpan ExtendedReceiveTimeout = System.TimeSpan.FromMinutes(10);
        public static readonly System.TimeSpan ExtendedSendTimeout = System.TimeSpan.FromMinutes(10);
        /// <summary>
        /// 8 * 1024 = 8,192 bytes per connection buffer.
        /// </summary>
        public const int DefaultConnectionBufferSizeInBytes = 8 * 1024;

        public bool ReliableSessionEnabled { get; set; }
        public bool TransactionFlowEnabled { get; set; }
        public ConnectionPoolSettings TcpConnectionPoolSettings { get; set; }
        protected bool RequiresClientCertificate { get; private set; }
        /// <summary>
        /// Defaults to true and is read only when a reliable session element is built.
        /// </summary>
        public bool OrderedMessagesEnabled { get; set; } = true;
        public TalraLioBinding(bool requiresClientCertificate, ConnectionPoolSettings connectionPoolSettings)
        {
            RequiresClientCertificate = requiresClientCertificate;
            OpenTimeout = FromSeconds(DefaultTimeoutInSeconds);
            SendTimeout = FromSeconds(DefaultTimeoutInSeconds);
            ReceiveTimeout = FromSeconds(DefaultTimeoutInSeconds);
            TcpConnectionPoolSettings = connectionPoolSettings;
            ReliableSessionEnabled = false;
            TransactionFlowEnabled = false;
        }

        public override string Scheme
        {
            get
            {
                // Builds the whole element collection on every read just to find the transport;
                // with the TCP element the scheme is net.tcp, and it is an empty string if no
                // transport is present.
                var transport = CreateBindingElements().Find<TransportBindingElement>();
                return transport == null ? string.Empty : transport.Scheme;
            }
        }

        public override BindingElementCollection CreateBindingElements()
        {
            var bindingElements = new BindingElementCollection();
            bindingElements.Clear();
            // Order matters: WCF expects protocol elements first, then security, stream upgrade
            // and encoding, with the transport element last.
            if (ReliableSessionEnabled)
            {
                bindingElements.Add(CreateReliableSessionBindingElement());
            }
            if (TransactionFlowEnabled)
            {
                bindingElements.Add(CreateTransactionFlowBindingElement());
            }
            SecurityBindingElement messageSecurity = CreateMessageSecurity();
            if (messageSecurity != null)
            {
                bindingElements.Add(messageSecurity);
            }
            StreamUpgradeBindingElement streamUpgradeBindingElement = CreateStreamUpgradeBindingElement();
            if (streamUpgradeBindingElement != null)
            {
                bindingElements.Add(streamUpgradeBindingElement);
            }
            bindingElements.Add(CreateEncodingBindingElement());
            bindingElements.Add(CreateTransportBindingElement());
            return bindingElements.Clone();
        }

        protected virtual ReliableSessionBindingElement CreateReliableSessionBindingElement()
        {
            // Sessions idle for two minutes are dropped; ordering follows OrderedMessagesEnabled
            // as it stands when the elements are built.
            return new ReliableSessionBindingElement
            {
                InactivityTimeout = FromMinutes(2),
                Ordered = OrderedMessagesEnabled
            };
        }

        protected virtual TransactionFlowBindingElement CreateTransactionFlowBindingElement()
        {
            return new TransactionFlowBindingElement();
        }

        protected virtual MessageEncodingBindingElement CreateEncodingBindingElement()
        {
            return new BinaryMessageEncodingBindingElement();
        }

        protected virtual SecurityBindingElement CreateMessageSecurity()
        {
            // With a client certificate, message security negotiates SSL that requires a client
            // certificate and runs it inside secure conversation; without one this returns null
            // and the stream upgrade below provides transport SSL instead.
            if (RequiresClientCertificate)
            {
                return SecurityBindingElement.CreateSecureConversationBindingElement(
                    SecurityBindingElement.CreateSslNegotiationBindingElement(true));
            }

            return null;
        }

        protected virtual StreamUpgradeBindingElement CreateStreamUpgradeBindingElement()
        {
            // The inverse of CreateMessageSecurity, so in this class exactly one of the two
            // security elements is added.
            if (!RequiresClientCertificate)
            {
                return new SslStreamSecurityBindingElement();
            }

            return null;
        }

        protected virtual TcpTransportBindingElement CreateTransportBindingElement()
        {
            // MaxBufferSize equals MaxReceivedMessageSize (5 * 1024 * 1024 = 5,242,880 bytes), as
            // buffered mode requires.
            var binding = new TcpTransportBindingElement
            {
                MaxBufferPoolSize = 512 * 1024,
                MaxReceivedMessageSize = 5 * 1024 * 1024,
                ConnectionBufferSize = DefaultConnectionBufferSizeInBytes,
                HostNameComparisonMode = HostNameComparisonMode.StrongWildcard,
                ChannelInitializationTimeout = FromMinutes(1),
                MaxBufferSize = 5 * 1024 * 1024,
                MaxPendingConnections = 20,
                MaxOutputDelay = FromSeconds(0.2),
                MaxPendingAccepts = 5,
                TransferMode = TransferMode.Buffered,
                ListenBacklog = 25,
                PortSharingEnabled = true,
                TeredoEnabled = false
            };
            // Without pool settings the TCP element keeps its own pool defaults; with them, one
            // Timeout value sets both the idle and the lease timeout.
            if (TcpConnectionPoolSettings != null)
            {
                binding.ConnectionPoolSettings.GroupName = TcpConnectionPoolSettings.Name;
                binding.ConnectionPoolSettings.MaxOutboundConnectionsPerEndpoint = TcpConnectionPoolSettings.MaxSize;
                binding.ConnectionPoolSettings.IdleTimeout = TcpConnectionPoolSettings.Timeout;
                binding.ConnectionPoolSettings.LeaseTimeout = TcpConnectionPoolSettings.Timeout;
            }
            return binding;
        }
    }
}
