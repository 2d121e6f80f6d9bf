/*
 * Creates CachedClientCredentials, either on a default cache or on a given one.
 */
namespace TalraLio.Security.Identity.Client
{
	public interface ICachedClientCredentialsFactory
	{
		CachedClientCredentials Create();
		CachedClientCredentials Create(ISecurityTokenCache cache);
	}
}
