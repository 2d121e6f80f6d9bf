/*
 * Builds endpoint addresses from settings, one for a service contract type and one for the token
 * issuer.
 */
using System;
using System.ServiceModel;

namespace TalraLio.Services.Factory.Interfaces
{
	public interface IEndpointAddressFactory
	{
		EndpointAddress Create(Type serviceType, ISettingsProvider settingsProvider);

        EndpointAddress CreateIssuerAddress(ISettingsProvider settingsProvider);
    }
}
