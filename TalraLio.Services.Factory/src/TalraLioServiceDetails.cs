/*
 * Endpoint whose CreateBinding asks for the TalraLio binding with the client-certificate
 * requirement from settings and the connection pool settings for T. It uses no issuer or token
 * parameters, and identity configuration is turned off.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using TalraLio.Services.Common.ServiceModel;
using TalraLio.Services.Factory.Interfaces;
using TalraLio.Services.Factory.Providers;

namespace TalraLio.Services.Factory
{
	public class TalraLioServiceDetails<T> : ServiceDetails<T>
	{
		public TalraLioServiceDetails(string endpointName, Uri relativeAddress)
			: base(endpointName, relativeAddress)
		{
			UseIdentityConfiguration = false;
		}

		public override Binding CreateBinding(ISettingsProvider settingsProvider, IEndpointAddressFactory endpointAddressFactory)
		{
			return BindingFactory.CreateTalraLioBinding(
				settingsProvider.RequiresClientCertificate,
				GetConnectionPoolSettings(settingsProvider));
		}
	}
}
