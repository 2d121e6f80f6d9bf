/*
 * Variant of the TalraLio endpoint that always requests the binding without a client certificate,
 * whatever the settings say. Pool settings and the disabled identity configuration are as in the
 * base class.
 */
using System;
using TalraLio.Services.Common.ServiceModel;
using TalraLio.Services.Factory.Interfaces;
using TalraLio.Services.Factory.Providers;

namespace TalraLio.Services.Factory
{
	internal class UnsecuredServiceDetails<T> : TalraLioServiceDetails<T>
	{
		public UnsecuredServiceDetails(string endpointName, Uri relativeAddress)
			: base(endpointName, relativeAddress)
		{
			UseIdentityConfiguration = false;
		}

		public override System.ServiceModel.Channels.Binding CreateBinding(ISettingsProvider settingsProvider, IEndpointAddressFactory endpointAddressFactory)
		{
			return BindingFactory.CreateTalraLioBinding(
				false,
				GetConnectionPoolSettings(settingsProvider));
		}
	}
}
