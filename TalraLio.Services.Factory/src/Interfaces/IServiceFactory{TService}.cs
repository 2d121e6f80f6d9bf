/*
 * Typed counterpart of IServiceFactory, fixed to one TService. Its Create overloads add
 * keep-alive, auto-reconnect, a security token provider with a TokenAction, and duplex callbacks,
 * and CredentialsChanged lets callers observe changes to the credentials.
 */
using System;
using System.IdentityModel.Tokens;
using TalraLio.Core;

namespace TalraLio.Services.Factory.Interfaces
{
	public interface IServiceFactory<TService>
		where TService : class
	{
		TService Create(bool keepAlive = false, bool autoReconnect = false);
		/// <summary>
		/// keepAlive has no default here, so a call that passes only a provider binds to the
		/// single-parameter overload below.
		/// </summary>
		TService Create(ISecurityTokenProvider provider, bool keepAlive, TokenAction action = TokenAction.Reissue, bool autoReconnect = false);
		TService Create(ISecurityTokenProvider provider);
		TService Create<TCallback>(TCallback callback) where TCallback : class;
		TService Create<TCallback>(TCallback callback, ISecurityTokenProvider provider, TokenAction action = TokenAction.Reissue) where TCallback : class;
		bool CacheProxies { get; set; }
		void Reset();

		event EventHandler CredentialsChanged;
	}
}
