/*
 * HTTP endpoint whose binding depends only on the authentication type; connection pool settings
 * and the issuer address are not used. Kerberos authentication gets an SPN identity, and every
 * other type falls back to the base DNS identity.
 */
using System;
using System.ServiceModel.Channels;
using TalraLio.Services.Common.ServiceModel;
using TalraLio.Services.Factory.Interfaces;
using TalraLio.Services.Factory.Providers;

namespace TalraLio.Services.Factory
{
	internal class Ws2007HttpServiceDetails<T> : ServiceDetails<T>
	{
		public Ws2007HttpServiceDetails(string endpointName, Uri relativeAddress) : base(endpointName, relativeAddress)
		{
		}

		public override Binding CreateBinding(ISettingsProvider settingsProvider, IEndpointAddressFactory endpointAddressFactory)
		{
			return BindingFactory.CreateWS2007HttpBinding(settingsProvider.AuthenticationType);
		}

		public override Type GetIdentityType(AuthenticationType authenticationType)
		{
			if (authenticationType == AuthenticationType.Kerberos)
			{
				return typeof(System.ServiceModel.SpnEndpointIdentity);
			}

			return base.GetIdentityType(authenticationType);
		}
	}
}
