/*
 * Links a session's user-rights service to the token cache. After Initialise subscribes, a rights
 * change invalidates the cached token only if the service last signalled that renewal is enabled.
 * Renewal starts out disabled. InvalidateToken always invalidates the token, and Dispose removes
 * both handlers.
 */
using System;
using TalraLio.Client.API;
using TalraLio.Client.API.Services.Interfaces;

namespace TalraLio.Security.Identity.Client
{
	public interface ITokenCacheManager : IDisposable
	{
		void Initialise();
		void InvalidateToken();
	}

	public class TokenCacheManager : ITokenCacheManager
	{
		private readonly ISecurityTokenCache _tokenCache;
		private readonly IUserRightService _userRightsService;
		private bool _enableTokenRenewal;

		public TokenCacheManager(ISecurityTokenCache tokenCache, ISession session)
		{
			_tokenCache = tokenCache;
			_userRightsService = session.GetService<IUserRightService>();
		}

		/// <summary>
		/// Rights events have no effect until this is called, and calling it twice subscribes each
		/// handler twice.
		/// </summary>
		public void Initialise()
		{
			_userRightsService.RightsModified += OnRightsChanged;
			_userRightsService.EnableTokenRenewal += EnableTokenRenewal;
		}

		private void EnableTokenRenewal(bool enable)
		{
			_enableTokenRenewal = enable;
		}

		private void OnRightsChanged(object sender)
		{
			if (_enableTokenRenewal)
			{
				_tokenCache.InvalidateToken();
			}
		}

		public void Dispose()
		{
			_userRightsService.RightsModified -= OnRightsChanged;
			_userRightsService.EnableTokenRenewal -= EnableTokenRenewal;
		}

		public void InvalidateToken()
		{
			_tokenCache.InvalidateToken();
		}
	}
}
