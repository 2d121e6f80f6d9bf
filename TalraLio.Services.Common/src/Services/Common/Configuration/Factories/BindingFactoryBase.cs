/*
 * Builds WCF bindings for client endpoints, choosing the shape by contract type. Create<T> only
 * checks that the resolved endpoint exists and has no binding yet, then returns a delegate that
 * builds the binding later from a contract type and an endpoint name. There are three shapes: an
 * HTTP WS-Trust binding for the token-service contract, a certificate-secured TCP binding for
 * three named contracts, and an issued-token secure-conversation TCP stack for every other
 * contract. The issued-token parameters are built once under a lock and shared, and
 * connection-pool limits read from configuration at construction are applied per endpoint name.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Security;
using System.ServiceModel.Security.Tokens;
using System.Xml;
using TalraLio.Client.Common.Configuration;
using TalraLio.Core;
using TalraLio.Services.Common.ServiceModel;
using TalraLio.WcfComms.Common.Interfaces;
using TalraLio.WcfServices;

namespace TalraLio.Services.Common.Configuration.Factories
{
    public abstract class BindingFactoryBase : IBindingFactory
    {
        private readonly IServiceResolver2 _resolver;
        private readonly IEndpointAddressFactory _endpointAddressFactory;
        protected abstract BindingElement CreateCertificateBindingElement();
        protected abstract Authentication GetAuthenticationType();
        /// <summary>
        /// Created lazily by IssuedTokenParams and reused by every binding this factory builds;
        /// only read or written under _lock.
        /// </summary>
        private IssuedSecurityTokenParameters _issuedTokenParams;
        private readonly object _lock = new object();
        /// <summary>
        /// Per-endpoint pool limits from configuration, keyed by pool name, which must equal the
        /// endpoint name for a match.
        /// </summary>
        private readonly IDictionary<string, ConnectionPool> _connectionPools;
        /// <summary>
        /// Used for any endpoint name with no entry in _connectionPools.
        /// </summary>
        private readonly ConnectionPool _defaultConnectionPool;

        protected BindingFactoryBase(IConfigEditor configEditor, IServiceResolver2 serviceResolver, IEndpointAddressFactory endpointAddressFactory)
        {
            _resolver = serviceResolver;
            _endpointAddressFactory = endpointAddressFactory;
            _connectionPools = new Dictionary<string, ConnectionPool>();
            // Starting values are a MaxSize of 0 and a 10 minute timeout; ConfigureConnectionPools
            // replaces both when the configuration has a pools element.
            _defaultConnectionPool = new ConnectionPool
            {
                MaxSize = 0,
                Timeout = System.TimeSpan.FromMinutes(10),
            };

            // Must run after _defaultConnectionPool is created, because it overwrites that
            // object's values.
            ConfigureConnectionPools(configEditor);
        }

        /// <summary>
        /// Only validates here; no binding is built until the returned delegate is called. T itself
        /// is not passed on, so the delegate relies on the contract type it is given.
        /// </summary>
        public System.Func<System.Type, string, Binding> Create<T>() where T : class
        {
            var endpoint = _resolver.Resolve<T>();
            if (endpoint == null)
            {
                throw new System.ApplicationException("Failed to resolve service endpoint for " + typeof(T).Name);
            }

            // An endpoint that already has a binding is rejected rather than overwritten.
            if (endpoint.Binding != null)
            {
                throw new System.ApplicationException("Service endpoint for " + typeof(T).Name + " already has an binding configured");
            }

            // Method-group conversion of the private Create overload below into the Func<Type,
            // string, Binding> the caller stores.
            return Create;
        }
        
        private Binding Create(System.Type contractType, string endpointName)
        {
            // WS-Trust channel to the token service: message credentials over HTTPS transport,
            // with no security context session, and the client credential type taken from the
            // authentication mode.
            if (contractType == typeof(IWSTrustChannelContract))
            {
                return new WS2007HttpBinding
                {
                    HostNameComparisonMode = HostNameComparisonMode.Exact,
                    Security =
                {
                    Mode = SecurityMode.TransportWithMessageCredential,
                    Message =
                    {
                        EstablishSecurityContext = false,
                        NegotiateServiceCredential = true,
                        ClientCredentialType = GetClientCredentialType()
                    },
                    Transport =
                    {
                        ClientCredentialType = HttpClientCredentialType.None
                    }
                }
                };
            }

            // These three contracts skip the issued-token stack. The derived class's certificate
            // element secures them, over binary encoding and the shared TCP transport.
            if (contractType == typeof(ILicenceInfoService) || contractType == typeof(ISystemConfigurationService) || contractType == typeof(IBhSynchronisationService))
            {
                return new CustomBinding(
                    CreateCertificateBindingElement(),
                    new BinaryMessageEncodingBindingElement(),
                    CreateTcpTransportBindingElement(contractType, endpointName))
                {
                    OpenTimeout = System.TimeSpan.FromSeconds(TalraLioBinding.DefaultTimeoutInSeconds),
                    SendTimeout = System.TimeSpan.FromSeconds(TalraLioBinding.DefaultTimeoutInSeconds),
                    ReceiveTimeout = System.TimeSpan.FromSeconds(TalraLioBinding.DefaultTimeoutInSeconds),
                };
            }

            // Every other contract gets the issued-token stack. The session service gets an
            // unlimited receive timeout (TimeSpan.MaxValue), so its channel is not closed for
            // waiting on a message; all other timeouts use the shared default in seconds.
            return new CustomBinding(CreateBindingElements(contractType, endpointName))
            {
                OpenTimeout = System.TimeSpan.FromSeconds(TalraLioBinding.DefaultTimeoutInSeconds),
                SendTimeout = System.TimeSpan.FromSeconds(TalraLioBinding.DefaultTimeoutInSeconds),
                ReceiveTimeout = contractType == typeof(IBhSessionService) ? System.TimeSpan.MaxValue : System.TimeSpan.FromSeconds(TalraLioBinding.DefaultTimeoutInSeconds),
            };
        }

        /// <summary>
        /// Maps the derived class's authentication mode to a WCF message credential type. A value
        /// outside the three handled cases throws ArgumentOutOfRangeException.
        /// </summary>
        private MessageCredentialType GetClientCredentialType()
        {
            var authType = GetAuthenticationType();
            switch (authType)
            {
                case Authentication.ActiveDirectory:
                    return MessageCredentialType.Windows;

                case Authentication.UserName:
                    return MessageCredentialType.UserName;

                case Authentication.Certificate:
                    return MessageCredentialType.Certificate;

                default:
                    throw new System.ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Element order matters in a WCF custom binding: the protocol element (reliable session or
        /// transaction flow) comes first, then security, then encoding, then the transport, which
        /// must be last.
        /// </summary>
        private BindingElementCollection CreateBindingElements(System.Type contractType, string endpointName)
        {
            // Issued token over SSL, using the shared, lazily built token parameters, so the first
            // binding built here also triggers creation of the issuer binding and address.
            var securityElement = SecurityBindingElement.CreateIssuedTokenForSslBindingElement(IssuedTokenParams);
            securityElement.MessageProtectionOrder = MessageProtectionOrder.SignBeforeEncryptAndEncryptSignature;
            
            var elements = new BindingElementCollection();
            // The session service gets a reliable session with a 2 minute inactivity timeout and a
            // transfer window of 32 messages; other contracts get transaction flow instead.
            if (contractType == typeof(IBhSessionService))
            {
                elements.Add(new ReliableSessionBindingElement
                {
                    InactivityTimeout = System.TimeSpan.FromMinutes(2),
                    MaxTransferWindowSize = 32
                });
            }
            else
            {
                elements.Add(new TransactionFlowBindingElement());
            }


            // Wraps the issued-token element in secure conversation, so the issued token is used
            // to set up a security context for the channel.
            var secureConnectionElement = SecurityBindingElement.CreateSecureConversationBindingElement(securityElement);
            // Lifts every reader quota to Int32.MaxValue except nesting depth, which stays at 32.
            var encodingElement = new BinaryMessageEncodingBindingElement()
            {
                ReaderQuotas = new XmlDictionaryReaderQuotas()
                {
                    MaxDepth = 32,
                    MaxStringContentLength = System.Int32.MaxValue,
                    MaxArrayLength = System.Int32.MaxValue,
                    MaxBytesPerRead = System.Int32.MaxValue,
                    MaxNameTableCharCount = System.Int32.MaxValue
                }
            };
            
            elements.Add(secureConnectionElement);
            elements.Add(encodingElement);
            elements.Add(CreateTcpTransportBindingElement(contractType, endpointName));
            return elements;
        }

        /// <summary>
        /// Shared TCP transport settings. By default, messages and buffers are limited to 5120 *
        /// 1024 = 5,242,880 bytes and the buffer pool to 512 * 1024 = 524,288 bytes.
        /// </summary>
        private BindingElement CreateTcpTransportBindingElement(System.Type contractType, string endpointName)
        {
            var element = new TcpTransportBindingElement
            {
                MaxBufferPoolSize = 512 * 1024,
                MaxReceivedMessageSize = 5120 * 1024,
                ConnectionBufferSize = TalraLioBinding.DefaultConnectionBufferSizeInBytes,
                HostNameComparisonMode = HostNameComparisonMode.StrongWildcard,
                ChannelInitializationTimeout = System.TimeSpan.FromMinutes(1),
                MaxBufferSize = 5120 * 1024,
                MaxPendingConnections = 20,
                MaxOutputDelay = System.TimeSpan.FromSeconds(0.2),
                MaxPendingAccepts = 5,
                TransferMode = TransferMode.Buffered,
                ListenBacklog = 25,
                PortSharingEnabled = true,
                TeredoEnabled = false
            };

            // Increase MaxReceivedMessageSize and MaxBufferSize for the session service as it transfers large files (up to 64Mb)
            if (contractType == typeof(IBhSessionService))
            {
                // 64 * 1024 * 1024 = 67,108,864 bytes for both limits. The two must stay equal or
                // larger together, because buffered transfer needs the whole message in the
                // buffer.
                element.MaxReceivedMessageSize = 64 * 1024 * 1024;
                element.MaxBufferSize = 64 * 1024 * 1024;
                element.PortSharingEnabled = false;
            }

            // Applied last, after the session-service overrides, so pool settings hold for every
            // contract.
            ConfigureConnectionPool(element.ConnectionPoolSettings, endpointName);
                        
            return element;
        }

        /// <summary>
        /// The issuer address comes from the endpoint address factory and the issuer binding from
        /// CreateIssuerBinding; one extra request element is added to every token request.
        /// </summary>
        private IssuedSecurityTokenParameters CreateIssuedTokenParams()
        {
            var tokenParams = new IssuedSecurityTokenParameters
            {
                IssuerAddress = _endpointAddressFactory.CreateIssuerAddress(),
                IssuerBinding = CreateIssuerBinding()
            };

            var doc = new XmlDocument();
            // A WS-Policy AppliesTo element wrapping a WS-Addressing endpoint reference, which
            // names the scope the requested token is for.
            doc.LoadXml("<wsp:AppliesTo xmlns:wsp=\"http://schemas.xmlsoap.org/ws/2004/09/policy\"><EndpointReference xmlns=\"http://www.w3.org/2005/08/addressing\"><Address>http://talralio.com/</Address></EndpointReference></wsp:AppliesTo>");
            tokenParams.AdditionalRequestParameters.Add(doc.DocumentElement);
            return tokenParams;
        }

        /// <summary>
        /// Same security settings as the WS-Trust binding in Create. Unlike
        /// GetClientCredentialType, an authentication value outside the three cases leaves the
        /// credential type as None instead of throwing.
        /// </summary>
        private Binding CreateIssuerBinding()
        {
            var stsBinding = new WS2007HttpBinding(SecurityMode.TransportWithMessageCredential)
            {
                Security =
                {
                    Message =
                    {
                        EstablishSecurityContext = false,
                        NegotiateServiceCredential = true
                    }
                }
            };

            var clientCredentialType = MessageCredentialType.None;
            var authType = GetAuthenticationType();
            switch (authType)
            {
                case Authentication.ActiveDirectory:
                    clientCredentialType = MessageCredentialType.Windows;
                    break;

                case Authentication.UserName:
                    clientCredentialType = MessageCredentialType.UserName;
                    break;

                case Authentication.Certificate:
                    clientCredentialType = MessageCredentialType.Certificate;
                    break;
            }

            stsBinding.Security.Message.ClientCredentialType = clientCredentialType;
            return stsBinding;
        }

        /// <summary>
        /// The lock ensures concurrent first callers create a single instance; after that, the same
        /// object is returned for the life of this factory.
        /// </summary>
        private IssuedSecurityTokenParameters IssuedTokenParams
        {
            get
            {
                lock (_lock)
                {
                    return _issuedTokenParams ?? (_issuedTokenParams = CreateIssuedTokenParams());
                }
            }
        }

        /// <summary>
        /// A missing section, a section of a different type or a missing pools element leaves the
        /// defaults unchanged. Two pools with the same name make Dictionary.Add throw an
        /// ArgumentException.
        /// </summary>
        private void ConfigureConnectionPools(IConfigEditor configEditor)
        {
            var section = configEditor.GetSection("serviceConfiguration") as ServicesConfigurationSection;
            var poolsElement = section?.ConnectionPoolsElement;
            if (poolsElement == null)
            {
                return;
            }

            _defaultConnectionPool.MaxSize = poolsElement.DefaultMaxSize;
            _defaultConnectionPool.Timeout = poolsElement.DefaultTimeout;

            foreach (ConnectionPoolElement pool in poolsElement)
            {
                    _connectionPools.Add(pool.Name, new ConnectionPool{ Name = pool.Name, MaxSize = pool.MaxSize, Timeout = pool.Timeout});
            }
        }

        /// <summary>
        /// GroupName set to the endpoint name keeps each endpoint's TCP connections in their own
        /// pool. The lookup uses the dictionary's default, case-sensitive string comparison; for
        /// example, an endpoint with no matching entry and no pools configuration gets a MaxSize of
        /// 0 and a 10 minute idle and lease timeout.
        /// </summary>
        private void ConfigureConnectionPool(TcpConnectionPoolSettings settings, string endpointName)
        {
            settings.GroupName = endpointName;
            var pool = _connectionPools.ContainsKey(endpointName) ? _connectionPools[endpointName] : _defaultConnectionPool;
            settings.MaxOutboundConnectionsPerEndpoint = pool.MaxSize;
            settings.IdleTimeout = pool.Timeout;
            settings.LeaseTimeout = pool.Timeout;
        }
    }
}
