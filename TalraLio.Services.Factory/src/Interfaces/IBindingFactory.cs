/*
 * Builds a WCF Binding for a contract, either from settings plus an endpoint address factory or
 * from an STS address.
 */
using System;
using System.ServiceModel.Channels;

namespace TalraLio.Services.Factory.Interfaces
{
    public interface IBindingFactory
	{
		Binding Create(Type contractType, ISettingsProvider settingsProvider, IEndpointAddressFactory endpointAddressFactory);

		Binding Create(Type contractType, Uri stsUri);
	}
}
