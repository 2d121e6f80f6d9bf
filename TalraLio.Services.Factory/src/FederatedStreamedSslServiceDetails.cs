/*
 * Streamed variant of the federated SSL endpoint. It switches the transfer mode to Streamed, may
 * enlarge the connection buffer from settings, and leaves binding creation to the base class.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using TalraLio.Services.Common.ServiceModel;
using TalraLio.Services.Factory.Interfaces;

namespace TalraLio.Services.Factory
{
    public class FederatedStreamedSslServiceDetails<T> : FederatedSslServiceDetails<T>
    {
        public FederatedStreamedSslServiceDetails(string endpointName, Uri relativeAddress, bool reliableSession, bool orderedMessages, bool extendReceiveTimeout, bool extendSendTimeout)
            : base(endpointName, relativeAddress, reliableSession, orderedMessages, extendReceiveTimeout, extendSendTimeout)
        {
            TransferMode = TransferMode.Streamed;
        }

        public override Binding CreateBinding(ISettingsProvider settingsProvider, IEndpointAddressFactory endpointAddressFactory)
        {
            // Only a configured size above the default is applied, so an equal or smaller setting
            // keeps the default. The raised value stays on this instance for later calls.
            if(settingsProvider.ConnectionBufferSize > TalraLioBinding.DefaultConnectionBufferSizeInBytes) ConnectionBufferSize = settingsProvider.ConnectionBufferSize;
            return base.CreateBinding(settingsProvider, endpointAddressFactory);
        }
    }
}
