/*
 * Builds JWT validation parameters from the OIDC identity providers an IAuthorityProvider reports,
 * fetching missing provider settings first, and keeps the result in the process-wide MemoryCache
 * for 24 hours. SetAuthorityProvider must be called before the first GetValidationParameters, and
 * SetAudiences before it too, because parameters are built once and then served from cache. On
 * expiry the cache's update callback rebuilds the entry, and Refresh drops it so the next read
 * rebuilds.
 */
using IdentityModel;
using Microsoft.IdentityModel.Tokens;
using TalraLio.Core;
using TalraLio.Core.IdentityProviders;
using TalraLio.Logging;
using TalraLio.Security.Identity.Serialization;
using TalraLio.Services.Common;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Caching;
using System.Threading.Tasks;
using TalraLio.Security.Identity.Extensions;

namespace TalraLio.Security.Identity
{
	[ExcludeFromCodeCoverage]
	public class TokenValidationParametersProvider : ITokenValidationParametersProvider
	{
		private readonly int _refreshIntervalHours = 24;
		private static readonly TimeSpan AsyncOperationTimeout = TimeSpan.FromSeconds(10);
		private readonly string _keyName;
		private IAuthorityProvider _authorityProvider;
		private IEnumerable<string> _audiences;
		private readonly ObjectCache _cache;
		private readonly IJsonSerializer _serializer;

		public TokenValidationParametersProvider()
		{
			// A new Guid per instance keeps several providers from sharing one entry in
			// MemoryCache.Default.
			_keyName = $"TokenValidationParams_{Guid.NewGuid()}";
			_audiences = Enumerable.Empty<string>();
			_serializer = new JsonSerializer();

			_cache = MemoryCache.Default;
		}

		public void SetAuthorityProvider(IAuthorityProvider authorityProvider)
		{
			_authorityProvider = authorityProvider ?? throw new ArgumentNullException(nameof(authorityProvider));
		}

		public void SetAudiences(IEnumerable<string> audiences)
		{
			_audiences = audiences ?? throw new ArgumentNullException(nameof(audiences));
		}

		/// <summary>
		/// Returns the token validation parameters used in validating JWT tokens sent with requests
		/// </summary>
		public TokenValidationParameters GetValidationParameters()
		{
			if (_cache[_keyName] == null)
			{
				// Built on first request; if creation throws, nothing is cached.
				_cache.Set(_keyName, CreateTokenValidationParameters(), GetCacheItemPolicy());
			}

			return _cache[_keyName] as TokenValidationParameters;
		}

		public void Refresh()
		{
			_cache.Remove(_keyName);
		}

		private TokenValidationParameters CreateTokenValidationParameters()
		{
			var idps = _authorityProvider.GetAuthorities().OfType<OidcIdentityProvider>();

			if (!idps.Any())
			{
				CalriNor.Warning("No oidc identity providers are currently configured");
				// With no OIDC providers there would be no valid issuers, so creation fails
				// instead of caching parameters with an empty issuer list.
				throw new SecurityTokenInvalidIssuerException();
			}

			EnsureOidcSettingsAreConfigured(idps);

			var idpUrls = new List<string>();
			var signingKeys = new List<SecurityKey>();

			// Providers whose settings are still null after the update attempt are left out of
			// both issuers and signing keys.
			foreach (var identityProvider in idps.Where(x => x.Settings != null))
			{
				// Issuer URLs are lowercased and one trailing slash is cut, so Host/Auth/ becomes
				// host/auth.
				var url = identityProvider.Url.ToLower();
				if (url.EndsWith("/"))
				{
					url = url.Substring(0, url.Length - 1);
				}
				idpUrls.Add(url);
				foreach (var key in identityProvider.Settings.JsonValidationKeys)
				{
					signingKeys.Add(new JsonWebKey(key));
				}
			}

			// Audience checking is on only if at least one audience was set; issuer and signed
			// tokens are always required.
			return new TokenValidationParameters
			{
				ValidateIssuer = true,
				ValidIssuers = idpUrls.ToArray(),
				ValidateAudience = _audiences.Any(),
				ValidAudiences = _audiences,
				RequireSignedTokens = true,
				IssuerSigningKeys = signingKeys,
				NameClaimType = JwtClaimTypes.Name,
				RoleClaimType = JwtClaimTypes.Role
			};
		}

		private CacheItemPolicy GetCacheItemPolicy()
		{
			return new CacheItemPolicy()
			{
				AbsoluteExpiration = DateTimeOffset.UtcNow.AddHours(_refreshIntervalHours),
				UpdateCallback = UpdateCacheEntry
			};
		}

		private void UpdateCacheEntry(CacheEntryUpdateArguments args)
		{
			var tokenValidationParams = CreateTokenValidationParameters();
			// Rebuilding re-reads the authority provider, and the fresh policy restarts the
			// 24-hour expiry.
			args.UpdatedCacheItem = new CacheItem(args.Key, tokenValidationParams);
			args.UpdatedCacheItemPolicy = GetCacheItemPolicy();
		}

		/// <summary>
		/// Updates openid settings from the oidc server, if required
		/// </summary>
		private void EnsureOidcSettingsAreConfigured(IEnumerable<OidcIdentityProvider> idps)
		{
			var tasksToRun = new List<Task>();

			foreach (var oidc in idps)
			{
				if (oidc.Settings == null)
				{
					// Settings are fetched only for providers that lack them, and the fetches run
					// concurrently.
					tasksToRun.Add(oidc.UpdateSettingsAsync(_serializer));
				}
			}

			if (tasksToRun.Any())
			{
				try
				{
					// Waits at most 10 seconds in total; a timeout is only logged, and providers
					// still without settings are skipped when parameters are built.
					if (!Task.WaitAll(tasksToRun.ToArray(), AsyncOperationTimeout))
					{
						CalriNor.Error(@"Failed to update OpenID settings within timeout period.");
					}
				}
				catch (AggregateException ae)
				{
					// Each fetch failure is logged and swallowed, so parameters are still built
					// from the providers that succeeded.
					foreach (var e in ae.InnerExceptions)
					{
						CalriNor.Exception(e);
					}
				}
			}
		}
	}
}
