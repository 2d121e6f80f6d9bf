/*
 * Builds the WCF bindings that client channels use, either by handing the arguments to binding
 * classes from the common service-model library or by assembling TCP stacks element by element.
 * The hand-built stacks share one recipe: a binary encoder whose reader quotas lift every size
 * limit except a nesting depth of 32, a stream or message security layer, and a TCP transport with
 * port sharing, buffered transfer and a 5 MiB message cap unless the caller passes another size.
 * Each TCP transport's outbound connection pool is named and sized from a ConnectionPoolSettings
 * value, and its idle and lease timeouts are both set to that value's Timeout. No state is kept,
 * and every call returns a new binding.
 */
using System.Diagnostics.CodeAnalysis;
using System.Security.Authentication;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Security.Tokens;
using System.Xml;
using TalraLio.Services.Common.ServiceModel;
using TalraLio.Services.Common.ServiceModel.Description;
using TalraLio.Services.Factory.Interfaces;
using TransactionFlowBindingElement = System.ServiceModel.Channels.TransactionFlowBindingElement;

namespace TalraLio.Services.Factory.Providers
{
    [ExcludeFromCodeCoverage]
    public static class BindingFactory
    {
        /// <summary>
        /// Produces a NetTcpBinding with message-level Windows security, transaction flow,
        /// 10-minute open and send timeouts, and a 5 MiB (5 × 1024 × 1024 = 5242880 bytes) limit on
        /// received messages and buffers. With no pool settings the NetTcpBinding itself is
        /// returned; otherwise it is rewrapped as a CustomBinding so the pool can be tuned.
        /// </summary>
        public static Binding CreateLegacyNetTcpBinding(ConnectionPoolSettings connectionPoolSettings = null)
        {
            var b = new NetTcpBinding
            {
                TransactionFlow = true,
                PortSharingEnabled = true,
                OpenTimeout = System.TimeSpan.FromMinutes(10),
                SendTimeout = System.TimeSpan.FromMinutes(10),
                MaxReceivedMessageSize = 5242880,
                MaxBufferSize = 5242880,
                ReaderQuotas =
                {
                    MaxDepth = 32,
                    MaxStringContentLength = int.MaxValue,
                    MaxArrayLength = int.MaxValue,
                    MaxBytesPerRead = int.MaxValue,
                    MaxNameTableCharCount = int.MaxValue
                },
                Security =
                {
                    Mode = SecurityMode.Message,
                    Message = { ClientCredentialType = MessageCredentialType.Windows }
                }
            };

            // NetTcpBinding does not expose the TCP transport's ConnectionPoolSettings, so the
            // binding is copied into a CustomBinding whose element collection can be searched and
            // edited.
            if (connectionPoolSettings != null)
            {
                var custom = new CustomBinding(b);
                // Find returns the transport element held by the custom binding's own collection,
                // so the edits below shape the returned binding and leave b as it was.
                var tcp = custom.Elements.Find<TcpTransportBindingElement>();
                tcp.ConnectionPoolSettings.GroupName = connectionPoolSettings.Name;
                tcp.ConnectionPoolSettings.MaxOutboundConnectionsPerEndpoint = connectionPoolSettings.MaxSize;
                // Idle and lease timeouts share the single Timeout value; a Timeout of two minutes
                // makes both limits two minutes.
                tcp.ConnectionPoolSettings.IdleTimeout = connectionPoolSettings.Timeout;
                tcp.ConnectionPoolSettings.LeaseTimeout = connectionPoolSettings.Timeout;
                return custom;
            }

            return b;
        }

        /// <summary>
        /// The binding's settings come entirely from the SyncServiceBinding constructor and the
        /// three arguments passed through.
        /// </summary>
        public static Binding CreateSyncServiceBinding<T>(
            bool requiresClientCertificate,
            ConnectionPoolSettings connectionPoolSettings,
            IssuedSecurityTokenParameters issuedSecurityTokenParameters)
        {
            return new SyncServiceBinding(requiresClientCertificate, connectionPoolSettings, issuedSecurityTokenParameters);
        }

        /// <summary>
        /// This overload passes connectionBufferSize through; the overload below omits it and
        /// leaves the buffer size to the other FederatedBinding constructor.
        /// </summary>
        public static Binding CreateFederatedBinding<T>(
            bool requiresClientCertificate,
            ConnectionPoolSettings connectionPoolSettings,
            IssuedSecurityTokenParameters issuedSecurityTokenParameters,
            int connectionBufferSize,
            bool useTransportSecurity = true,
            bool enableTransactionFlow = true,
            TransferMode transferMode = TransferMode.Buffered,
            bool extendReceiveTimeout = false,
            bool extendSendTimeout = false)
        {
            return new FederatedBinding(
                requiresClientCertificate,
                connectionPoolSettings,
                issuedSecurityTokenParameters,
                useTransportSecurity,
                enableTransactionFlow,
                transferMode,
                extendReceiveTimeout,
                extendSendTimeout,
                connectionBufferSize);
        }

        public static Binding CreateFederatedBinding<T>(
            bool requiresClientCertificate,
            ConnectionPoolSettings connectionPoolSettings,
            IssuedSecurityTokenParameters issuedSecurityTokenParameters,
            bool useTransportSecurity = true,
            bool enableTransactionFlow = true,
            TransferMode transferMode = TransferMode.Buffered,
            bool extendReceiveTimeout = false,
            bool extendSendTimeout = false)
        {
            return new FederatedBinding(
                requiresClientCertificate,
                connectionPoolSettings,
                issuedSecurityTokenParameters,
                useTransportSecurity,
                enableTransactionFlow,
                transferMode,
                extendReceiveTimeout,
                extendSendTimeout);
        }

        /// <summary>
        /// Every option goes straight to FederatedSslBinding in the same order, and no defaults are
        /// supplied here.
        /// </summary>
        public static Binding CreateFederatedSslBinding<T>(ConnectionPoolSettings connectionPoolSettings, IssuedSecurityTokenParameters issuedSecurityTokenParameters, TransferMode transferMode, bool reliableSession, bool orderedMessages, int connectionBufferSize, bool extendReceiveTimeout, bool extendSendTimeout, bool enableTransactionFlow, int maxReceivedMessageSize)
        {
            return new FederatedSslBinding(
                connectionPoolSettings,
                issuedSecurityTokenParameters,
                transferMode,
                reliableSession,
                orderedMessages,
                connectionBufferSize,
                extendReceiveTimeout,
                extendSendTimeout,
                enableTransactionFlow,
                maxReceivedMessageSize);
        }

        public static Binding CreateTalraLioBinding(bool requiresClientCertificate, ConnectionPoolSettings connectionPoolSettings)
        {
            return new TalraLioBinding(requiresClientCertificate, connectionPoolSettings);
        }

        public static Binding CreateWS2007HttpBinding(AuthenticationType authenticationType)
        {
            return new CustomWS2007HttpBinding(authenticationType);
        }

        /// <summary>
        /// Stacks binary encoding over an SSL stream over TCP with no message-security element, so
        /// the server proves itself with its certificate while the client presents no credentials
        /// at this layer.
        /// </summary>
        public static Binding SslUnauthenticatedBinding(ConnectionPoolSettings connectionPoolSettings)
        {
            // The pool settings are required here, unlike in CreateLegacyNetTcpBinding, because
            // they are copied onto the transport unconditionally below.
            if (connectionPoolSettings == null) throw new System.ArgumentNullException("connectionPoolSettings");
            var bindingElement = new BinaryMessageEncodingBindingElement
            {
                ReaderQuotas = new XmlDictionaryReaderQuotas
                {
                    MaxDepth = 32,
                    MaxStringContentLength = int.MaxValue,
                    MaxArrayLength = int.MaxValue,
                    MaxBytesPerRead = int.MaxValue,
                    MaxNameTableCharCount = int.MaxValue
                }
            };

            var sslBindingElement = new SslStreamSecurityBindingElement
            {
                // SslProtocols needs to match what's chosen in Settings-->Transport
                SslProtocols = SslProtocols.None
            };

            // MaxBufferSize equals MaxReceivedMessageSize (5 MiB) because WCF requires the two to
            // match when TransferMode is Buffered; the buffer pool is 512 KiB (524288 bytes), and
            // the connection buffer size comes from TalraLioBinding so the hand-built stacks share
            // it.
            var tcpBindingElement = new TcpTransportBindingElement
            {
                MaxBufferPoolSize = 524288,
                MaxReceivedMessageSize = 5242880,
                ConnectionBufferSize = TalraLioBinding.DefaultConnectionBufferSizeInBytes,
                HostNameComparisonMode = HostNameComparisonMode.StrongWildcard,
                ChannelInitializationTimeout = System.TimeSpan.FromMinutes(1),
                MaxBufferSize = 5242880,
                MaxPendingConnections = 20,
                MaxOutputDelay = System.TimeSpan.FromSeconds(0.2),
                MaxPendingAccepts = 5,
                TransferMode = TransferMode.Buffered,
                ListenBacklog = 25,
                PortSharingEnabled = true,
                TeredoEnabled = false
            };

            // ConnectionPoolSettings is an object owned by the transport element, so setting its
            // properties changes the transport in place.
            var tcpConnectionPoolSettings = tcpBindingElement.ConnectionPoolSettings;
            tcpConnectionPoolSettings.GroupName = connectionPoolSettings.Name;
            tcpConnectionPoolSettings.MaxOutboundConnectionsPerEndpoint = connectionPoolSettings.MaxSize;
            tcpConnectionPoolSettings.IdleTimeout = connectionPoolSettings.Timeout;
            tcpConnectionPoolSettings.LeaseTimeout = connectionPoolSettings.Timeout;

            // Order runs encoder, stream security, transport: CustomBinding expects the transport
            // last, and the SSL upgrade must sit directly above the transport it secures.
            return new CustomBinding(bindingElement, sslBindingElement, tcpBindingElement);
        }

        /// <summary>
        /// Like SslUnauthenticatedBinding, but adds a message-security element chosen by authType,
        /// an identity verifier built from dnsIdentity, optional OleTransactions flow and an
        /// optional message size.
        /// </summary>
        public static Binding CreateLegacySslBinding(ConnectionPoolSettings connectionPoolSettings, bool transactionFlow, System.ServiceModel.DnsEndpointIdentity dnsIdentity, int? maxReceivedMessageSize = null, AuthenticationType authType = AuthenticationType.TransportWithMessageCredential)
        {
            if (connectionPoolSettings == null) throw new System.ArgumentNullException("connectionPoolSettings");

            SecurityBindingElement securityElement;
            // Any authType other than MutualCertificate, including TransportWithMessageCredential,
            // gets SSPI negotiation over the SSL transport; MutualCertificate gets a client
            // certificate carried as a message credential over it.
            switch (authType)
            {
                case AuthenticationType.TransportWithMessageCredential:
                    securityElement = SecurityBindingElement.CreateSspiNegotiationOverTransportBindingElement();
                    break;
                case AuthenticationType.MutualCertificate:
                    securityElement = SecurityBindingElement.CreateCertificateOverTransportBindingElement();
                    break;
                default:
                    securityElement = SecurityBindingElement.CreateSspiNegotiationOverTransportBindingElement();
                    break;
            }

            var binaryEncoding = new BinaryMessageEncodingBindingElement
            {
                ReaderQuotas = new XmlDictionaryReaderQuotas
                {
                    MaxDepth = 32,
                    MaxStringContentLength = int.MaxValue,
                    MaxArrayLength = int.MaxValue,
                    MaxBytesPerRead = int.MaxValue,
                    MaxNameTableCharCount = int.MaxValue
                }
            };

            var sslBindingElement = new SslStreamSecurityBindingElement
            {
                // SslProtocols needs to match what's chosen in Settings-->Transport
                SslProtocols = SslProtocols.None, // 0
                IdentityVerifier = new DnsIdentityVerifier(dnsIdentity)
            };

            // Created every time, but it is inserted into the stack only when transactionFlow is
            // true.
            var transactionFlowBindingElement = new TransactionFlowBindingElement(TransactionProtocol.OleTransactions);

            // A null maxReceivedMessageSize falls back to 5242880 for both limits, which keeps
            // them equal as buffered transfer needs; passing 10485760 sets both to 10 MiB.
            var tcpBindingElement = new TcpTransportBindingElement
            {
                MaxBufferPoolSize = 524288,
                MaxReceivedMessageSize = maxReceivedMessageSize ?? 5242880,
                ConnectionBufferSize = TalraLioBinding.DefaultConnectionBufferSizeInBytes,
                HostNameComparisonMode = HostNameComparisonMode.StrongWildcard,
                ChannelInitializationTimeout = System.TimeSpan.FromMinutes(1),
                MaxBufferSize = maxReceivedMessageSize ?? 5242880,
                MaxPendingConnections = 20,
                MaxOutputDelay = System.TimeSpan.FromSeconds(0.2),
                MaxPendingAccepts = 5,
                TransferMode = TransferMode.Buffered,
                ListenBacklog = 25,
                PortSharingEnabled = true,
                TeredoEnabled = false
            };

            var tcpConnectionPoolSettings = tcpBindingElement.ConnectionPoolSettings;
            tcpConnectionPoolSettings.GroupName = connectionPoolSettings.Name;
            tcpConnectionPoolSettings.MaxOutboundConnectionsPerEndpoint = connectionPoolSettings.MaxSize;
            // Setting the idleTimeout to 0 was causing many exceptions
            tcpConnectionPoolSettings.IdleTimeout = connectionPoolSettings.Timeout;
            tcpConnectionPoolSettings.LeaseTimeout = connectionPoolSettings.Timeout;

            // The list fixes the element order: security, encoding, SSL stream, then the optional
            // transaction flow element, then the transport, which CustomBinding requires at the
            // end.
            var bindingElements = new System.Collections.Generic.List<System.ServiceModel.Channels.BindingElement>
            {
                securityElement,
                binaryEncoding,
                sslBindingElement
            };

            if (transactionFlow)
            {
                bindingElements.Add(transactionFlowBindingElement);
            }

            bindingElements.Add(tcpBindingElement);

            return new CustomBinding(bindingElements.ToArray());
        }

        /// <summary>
        /// Starts from a NetTcpBinding that carries user name credentials in messages over a
        /// TLS-secured TCP transport, then flattens it to a CustomBinding to reach the connection
        /// pool. maxReceivedMessageSize sets both the received-message and buffer limits, which
        /// keeps them equal for buffered transfer.
        /// </summary>
        public static Binding CreateLegacyUsernameOverTransportBinding(ConnectionPoolSettings connectionPoolSettings, bool transactionFlow, int maxReceivedMessageSize = 5242880, bool reliableSession = false)
        {
            var b = new NetTcpBinding
            {
                TransactionFlow = transactionFlow,
                PortSharingEnabled = true,
                OpenTimeout = System.TimeSpan.FromMinutes(10),
                SendTimeout = System.TimeSpan.FromMinutes(10),
                MaxReceivedMessageSize = maxReceivedMessageSize,
                MaxBufferSize = maxReceivedMessageSize,
                TransferMode = TransferMode.Buffered,
                ReaderQuotas =
                {
                    MaxDepth = 32,
                    MaxStringContentLength = int.MaxValue,
                    MaxArrayLength = int.MaxValue,
                    MaxBytesPerRead = int.MaxValue,
                    MaxNameTableCharCount = int.MaxValue
                },
                Security =
                {
                    Mode = SecurityMode.TransportWithMessageCredential,
                    Message = { ClientCredentialType = MessageCredentialType.UserName }
                }
            };

            // Assigning an enabled OptionalReliableSession replaces the binding's default session
            // object, so a reliable session element appears in the generated stack.
            if (reliableSession)
            {
                b.ReliableSession = new System.ServiceModel.OptionalReliableSession() { Enabled = true };
            }

            // CreateBindingElements returns a new collection, so the pool edits below apply to the
            // CustomBinding built from it and not to b.
            var bindingElements = b.CreateBindingElements();
            var tcp = bindingElements.Find<TcpTransportBindingElement>();
            // Pool settings are applied only when a TCP transport element is found, and they are
            // read from connectionPoolSettings, which must then be non-null.
            if (tcp != null)
            {
                var tcpConnectionPoolSettings = tcp.ConnectionPoolSettings;
                tcpConnectionPoolSettings.GroupName = connectionPoolSettings.Name;
                tcpConnectionPoolSettings.MaxOutboundConnectionsPerEndpoint = connectionPoolSettings.MaxSize;
                // Setting the idleTimeout to 0 was causing many exceptions
                tcpConnectionPoolSettings.IdleTimeout = connectionPoolSettings.Timeout;
                tcpConnectionPoolSettings.LeaseTimeout = connectionPoolSettings.Timeout;
            }

            return new CustomBinding(bindingElements);
        }

        /// <summary>
        /// Builds certificate-over-transport security by hand: the client authenticates with an
        /// X.509 certificate in the message, while the SSL stream secures the TCP connection.
        /// </summary>
        public static Binding CreateLegacyCertificateOverTransportBinding(ConnectionPoolSettings connectionPoolSettings, bool transactionFlow, int maxReceivedMessageSize = 5242880, bool reliableSession = false)
        {
            if (connectionPoolSettings == null) throw new System.ArgumentNullException("connectionPoolSettings");

            var securityElement = SecurityBindingElement.CreateCertificateOverTransportBindingElement();

            var binaryEncoding = new BinaryMessageEncodingBindingElement
            {
                ReaderQuotas = new XmlDictionaryReaderQuotas
                {
                    MaxDepth = 32,
                    MaxStringContentLength = int.MaxValue,
                    MaxArrayLength = int.MaxValue,
                    MaxBytesPerRead = int.MaxValue,
                    MaxNameTableCharCount = int.MaxValue
                }
            };

            var sslBindingElement = new SslStreamSecurityBindingElement
            {
                // SslProtocols needs to match what's chosen in Settings-->Transport
                SslProtocols = SslProtocols.None // 0
            };

            var transactionFlowBindingElement = new TransactionFlowBindingElement(TransactionProtocol.OleTransactions);

            var tcpBindingElement = new TcpTransportBindingElement
            {
                MaxBufferPoolSize = 524288,
                MaxReceivedMessageSize = maxReceivedMessageSize,
                ConnectionBufferSize = TalraLioBinding.DefaultConnectionBufferSizeInBytes,
                HostNameComparisonMode = HostNameComparisonMode.StrongWildcard,
                ChannelInitializationTimeout = System.TimeSpan.FromMinutes(1),
                MaxBufferSize = maxReceivedMessageSize,
                MaxPendingConnections = 20,
                MaxOutputDelay = System.TimeSpan.FromSeconds(0.2),
                MaxPendingAccepts = 5,
                TransferMode = TransferMode.Buffered,
                ListenBacklog = 25,
                PortSharingEnabled = true,
                TeredoEnabled = false
            };

            var tcpConnectionPoolSettings = tcpBindingElement.ConnectionPoolSettings;
            tcpConnectionPoolSettings.GroupName = connectionPoolSettings.Name;
            tcpConnectionPoolSettings.MaxOutboundConnectionsPerEndpoint = connectionPoolSettings.MaxSize;
            tcpConnectionPoolSettings.IdleTimeout = connectionPoolSettings.Timeout;
            tcpConnectionPoolSettings.LeaseTimeout = connectionPoolSettings.Timeout;

            // Elements are added top to bottom: optional transaction flow (OleTransactions),
            // optional reliable session allowing 20 pending channels, then security, encoding, SSL
            // stream and the transport last.
            var bindingElements = new System.Collections.Generic.List<System.ServiceModel.Channels.BindingElement>();

            if (transactionFlow)
            {
                bindingElements.Add(transactionFlowBindingElement);
            }

            if (reliableSession)
            {
                bindingElements.Add(new ReliableSessionBindingElement() { MaxPendingChannels = 20 });
            }

            bindingElements.Add(securityElement);
            bindingElements.Add(binaryEncoding);
            bindingElements.Add(sslBindingElement);
            bindingElements.Add(tcpBindingElement);

            return new CustomBinding(bindingElements.ToArray());
        }
    }
}
