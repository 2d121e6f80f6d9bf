/*
 * Federated endpoint over SSL that adds reliable-session, ordered-message, transaction-flow and
 * maximum-message-size options to the base timeout flags. CreateBinding repeats the base class's
 * connection-pool, issuer-address and token-parameter steps but builds an SSL federated binding.
 * It passes the protected TransferMode and ConnectionBufferSize, so a subclass can change them
 * before the binding is created.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using TalraLio.Services.Common.ServiceModel;
using TalraLio.Services.Factory.Interfaces;
using TalraLio.Services.Factory.Providers;

namespace TalraLio.Services.Factory
{
    public class FederatedSslServiceDetails<T> : FederatedServiceDetails<T>
    {
        private readonly bool _reliableSession;
        private readonly bool _orderedMessages;
        private readonly bool _enableTransactionFlow;
        private readonly int _maxReceivedMessageSize;
        /// <summary>
        /// Left unset this is Buffered, the zero value of TransferMode; a subclass constructor may
        /// change it.
        /// </summary>
        protected TransferMode TransferMode { get; set; }
        /// <summary>
        /// Starts at the binding's default size; a subclass may raise it before this class's
        /// CreateBinding runs.
        /// </summary>
        protected int ConnectionBufferSize = TalraLioBinding.DefaultConnectionBufferSizeInBytes;

        public FederatedSslServiceDetails(string endpointName, Uri relativeAddress, bool reliableSession, bool orderedMessages, bool extendReceiveTimeout, bool extendSendTimeout, bool enableTransactionFlow = false, int maxReceivedMessageSize = 269484032)
            : base(endpointName, relativeAddress, extendReceiveTimeout, extendSendTimeout)
        {
            _reliableSession = reliableSession;
            _orderedMessages = orderedMessages;
            _enableTransactionFlow = enableTransactionFlow;
            _maxReceivedMessageSize = maxReceivedMessageSize;
        }

        public override Binding CreateBinding(ISettingsProvider settingsProvider, IEndpointAddressFactory endpointAddressFactory)
        {
            var connectionPoolSettings = GetConnectionPoolSettings(settingsProvider);
            var issuerAddress = endpointAddressFactory.CreateIssuerAddress(settingsProvider);

            var issuedSecurityTokenParameters = IssuedSecurityTokenParametersProvider.Create(
                settingsProvider.AuthenticationType, 
                settingsProvider.UseBearerTokens,
                issuerAddress);

            // Unlike the base class, this call does not pass the client-certificate setting.
            return BindingFactory.CreateFederatedSslBinding<T>(connectionPoolSettings, issuedSecurityTokenParameters, TransferMode, _reliableSession, _orderedMessages, ConnectionBufferSize, _extendReceiveTimeout, _extendSendTimeout, _enableTransactionFlow, _maxReceivedMessageSize);
        }
    }
}
