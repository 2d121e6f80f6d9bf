/*
 * Supplies the WCF ClientCredentials to use for a given service type.
 */
using System;
using System.ServiceModel.Description;
using TalraLio.Core.Credentials;

namespace TalraLio.Services.Factory.Interfaces
{
	public interface IClientCredentialsProvider
	{
		ClientCredentials GetClientCredentials(Type serviceType);
	}
}
