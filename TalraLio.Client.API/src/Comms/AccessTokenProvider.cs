/*
 * Supplies the current access token from the security token provider. GetAsync returns the
 * embedded JWT string, which may be null, as an already completed task. GetJwtToken parses that
 * same string into a JwtSecurityToken so its claims can be read. Both methods fetch the token
 * again on every call, so nothing is cached here.
 */
using TalraLio.Rest.Client.Common;
using TalraLio.Security.Identity.Extensions;
using TalraLio.Services.Factory.Interfaces;
using System;
using System.Diagnostics.CodeAnalysis;
using System.IdentityModel.Tokens.Jwt;
using System.Threading;
using System.Threading.Tasks;

using ISecurityTokenProvider = TalraLio.Services.Factory.Interfaces.ISecurityTokenProvider;

namespace TalraLio.Client.API.Comms
{
	[ExcludeFromCodeCoverage]
	internal class AccessTokenProvider : IAccessTokenProvider
	{
		private readonly ISecurityTokenProvider _securityTokenProvider;
		public AccessTokenProvider(ISecurityTokenProvider securityTokenProvider)
			=> _securityTokenProvider = securityTokenProvider ?? throw new ArgumentNullException(nameof(securityTokenProvider));
		public Task<string> GetAsync(CancellationToken cancellationToken = default) =>
			Task.FromResult(_securityTokenProvider.GetSecurityToken()?.GetEmbeddedJwt());
		public JwtSecurityToken GetJwtToken()
		{
			var jwtString = _securityTokenProvider.GetSecurityToken()?.GetEmbeddedJwt();
			// A missing security token and an empty JWT string both fail here with a clear
			// message, before the handler is asked to parse anything.
			if (string.IsNullOrEmpty(jwtString))
			{
				throw new InvalidOperationException("Access token is not available.");
			}
			var handler = new JwtSecurityTokenHandler();
			return handler.ReadJwtToken(jwtString);
		}
	}
}
