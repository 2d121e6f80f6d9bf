/*
 * WCF client credentials that carry a security-token cache, so the token managers built from them
 * can reuse an issued token. Clones keep the same cache reference, and the parameterless
 * constructor uses the static SecurityTokenCache.Instance, so all credentials built that way share
 * one cached token.
 */
using System.ServiceModel.Description;

namespace TalraLio.Security.Identity.Client
{
	public class CachedClientCredentials : ClientCredentials
	{
		public ISecurityTokenCache TokenCache { get; private set; }

		public CachedClientCredentials() : this(SecurityTokenCache.Instance)
		{
		}

		public CachedClientCredentials(ISecurityTokenCache tokenCache)
		{
			TokenCache = tokenCache;
		}

		public CachedClientCredentials(ISecurityTokenCache tokenCache, ClientCredentials clientCredentials) : base(clientCredentials)
		{
			TokenCache = tokenCache;
		}

		public CachedClientCredentials(CachedClientCredentials clientCredentials) : base(clientCredentials)
		{
			TokenCache = clientCredentials.TokenCache;
		}

		public override System.IdentityModel.Selectors.SecurityTokenManager CreateSecurityTokenManager()
		{
			// The manager receives a clone, so later changes to this instance do not reach it.
			return new CachedClientCredentialsSecurityTokenManager((CachedClientCredentials)Clone());
		}

		protected override ClientCredentials CloneCore()
		{
			return new CachedClientCredentials(this);
		}
	}
}
