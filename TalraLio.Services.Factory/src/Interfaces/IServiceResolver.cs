/*
 * Maps a service contract type to its endpoint details: relative address, endpoint name, binding,
 * the identity type for an authentication type, and whether identity configuration applies.
 * EndpointAddressFactory and SettingsProvider both call it.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using TalraLio.Services.Common.ServiceModel;

namespace TalraLio.Services.Factory.Interfaces
{
	public interface IServiceResolver
	{
		Uri GetRelativeAddress(Type serviceType);

		string GetEndpointName(Type serviceType);
		bool ShouldUseIdentityConfiguration(Type serviceType);
		Binding GetBinding(Type contractType, ISettingsProvider settingsProvider, IEndpointAddressFactory endpointAddressFactory);

		Type GetIdentityType(Type serviceType, AuthenticationType activeDirectory);

		void EnableFederatedLegacyServices();
	}
}
