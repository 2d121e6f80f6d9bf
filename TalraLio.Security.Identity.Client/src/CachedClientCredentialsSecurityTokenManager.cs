/*
 * Token manager that wraps the issued-token providers WCF would create, so that they read and fill
 * the credentials' token cache. CreateSecurityTokenProvider asks a provider factory, which by
 * default is this instance. Its GetSecurityTokenProvider is the base WCF provider creation.
 * Providers of any other type are returned unwrapped.
 */
using System;
using System.IdentityModel.Selectors;
using System.ServiceModel.Security.Tokens;

namespace TalraLio.Security.Identity.Client
{
	public class CachedClientCredentialsSecurityTokenManager : System.ServiceModel.ClientCredentialsSecurityTokenManager, ISecurityTokenProviderFactory
	{
		private readonly ISecurityTokenProviderFactory _securityTokenProviderFactory;

		public CachedClientCredentialsSecurityTokenManager(CachedClientCredentials clientCredentials)
			: base(clientCredentials)
		{
		_securityTokenProviderFactory = this;
		}

		
		/// <summary>
		/// Lets a caller replace the base WCF provider creation with another provider factory.
		/// </summary>
		internal CachedClientCredentialsSecurityTokenManager(CachedClientCredentials clientCredentials,
			ISecurityTokenProviderFactory securityTokenProviderFactory)
			: base(clientCredentials)
		{
			_securityTokenProviderFactory = securityTokenProviderFactory;
		}

		public override SecurityTokenProvider CreateSecurityTokenProvider(SecurityTokenRequirement tokenRequirement)
		{
			if (tokenRequirement == null)
			{
				throw new ArgumentNullException("tokenRequirement");
			}

			var issuedProvider = _securityTokenProviderFactory.GetSecurityTokenProvider(tokenRequirement) as IssuedSecurityTokenProvider;

			// For a requirement that does not yield an issued-token provider, the factory is asked
			// a second time and that new provider is returned.
			if (issuedProvider == null)
			{
				return _securityTokenProviderFactory.GetSecurityTokenProvider(tokenRequirement);
			}

			return new CachedIssuedSecurityTokenProvider(issuedProvider, (CachedClientCredentials)ClientCredentials);
		}

		public SecurityTokenProvider GetSecurityTokenProvider(SecurityTokenRequirement requirement)
		{
			try
			{
				return base.CreateSecurityTokenProvider(requirement);
			}
			catch (Exception e)
			{
				throw e;
			}
		}
	}
}
