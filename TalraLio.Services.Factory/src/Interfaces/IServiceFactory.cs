/*
 * Non-generic factory contract that creates a proxy for whichever service type the call names.
 * Overloads add a keep-alive flag, a security token provider with a TokenAction that defaults to
 * Reissue, or a callback object for duplex contracts. CacheProxies is a settable flag, and Reset
 * is left to the implementation.
 */
using System.IdentityModel.Tokens;
using TalraLio.Core;

namespace TalraLio.Services.Factory.Interfaces
{
	public interface IServiceFactory
	{
		TService Create<TService>(bool keepAlive = false) where TService : class;
		TService Create<TService>(ISecurityTokenProvider provider, bool keepAlive = false, TokenAction action = TokenAction.Reissue) where TService : class;
		TService Create<TService, TCallback>(TCallback callback) where TService : class where TCallback : class;
		TService Create<TService, TCallback>(TCallback callback, ISecurityTokenProvider provider, TokenAction action = TokenAction.Reissue) where TService : class where TCallback : class;
		bool CacheProxies { get; set; }
		void Reset();
	}
}
