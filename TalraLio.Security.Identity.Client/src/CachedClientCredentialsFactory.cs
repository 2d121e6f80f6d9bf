/*
 * Default factory: builds credentials on the shared static cache, or on a cache the caller
 * supplies.
 */
namespace TalraLio.Security.Identity.Client
{
	public class CachedClientCredentialsFactory : ICachedClientCredentialsFactory
	{
		public CachedClientCredentials Create()
		{
			return new CachedClientCredentials();
		}

		public CachedClientCredentials Create(ISecurityTokenCache cache)
		{
			return new CachedClientCredentials(cache);
		}
	}
}
