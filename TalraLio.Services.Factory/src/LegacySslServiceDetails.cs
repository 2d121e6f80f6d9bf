/*
 * Legacy SSL endpoint whose binding is built through an injectable binding factory wrapper instead
 * of the static factory. CreateBinding requires a DNS endpoint identity for T from settings. It
 * passes that identity on with the transaction-flow flag, the optional message-size limit and the
 * authentication type. Identity configuration is off, and the identity type is DNS when
 * authentication is None and SPN otherwise.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using TalraLio.Services.Common.ServiceModel;
using TalraLio.Services.Factory.Interfaces;
using TalraLio.Services.Factory.Providers;

namespace TalraLio.Services.Factory
{
	public class LegacySslServiceDetails<T> : ServiceDetails<T>
	{
		private readonly bool _transactionFlow;
		private readonly int? _maxReceivedMessageSize;

		/// <summary>
		/// Convenience overload that uses the shared BindingFactoryWrapper instance.
		/// </summary>
		public LegacySslServiceDetails(string endpointName, Uri relativeAddress, bool requireTransactionFlow,
			int? maxReceivedMessageSize = null)
			:this(
				  BindingFactoryWrapper.Instance,
				  endpointName, 
				  relativeAddress, 
				  requireTransactionFlow, 
				  maxReceivedMessageSize)
		{
		}

		public LegacySslServiceDetails(IBindingFactoryWrapper bindingFactoryProvider, 
			string endpointName,
			Uri relativeAddress,
			bool requireTransactionFlow,
			int? maxReceivedMessageSize = null) :
			base(endpointName, relativeAddress, bindingFactoryProvider)
		{
			UseIdentityConfiguration = false;
			_transactionFlow = requireTransactionFlow;
			_maxReceivedMessageSize = maxReceivedMessageSize;
		}

        public override Binding CreateBinding(ISettingsProvider settingsProvider, IEndpointAddressFactory endpointAddressFactory)
        {
            var connectionPoolSettings = GetConnectionPoolSettings(settingsProvider);

            var dnsEndpointIdentity = settingsProvider.GetDnsEndpointIdentity(typeof(T));
			var authenticationType = settingsProvider.AuthenticationType;

            // Without a DNS identity no binding is built. The exception names the service type,
            // for example "Invalid host address for service IOrders".
            if (dnsEndpointIdentity == null)
            {
                throw new Exception("Invalid host address for service " + typeof(T).Name);
            }

			return _bindingFactoryWrapper.CreateLegacySslBinding(
				connectionPoolSettings, 
				_transactionFlow, 
				dnsEndpointIdentity, 
				_maxReceivedMessageSize,
				authenticationType);
        }

		public override Type GetIdentityType(AuthenticationType authenticationType)
		{
			if (authenticationType == AuthenticationType.None)
			{
				return typeof (DnsEndpointIdentity);
			}

			return typeof(SpnEndpointIdentity);
		}
	}
}
