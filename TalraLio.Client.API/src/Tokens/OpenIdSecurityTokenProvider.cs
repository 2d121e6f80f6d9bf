/*
 * Supplies security tokens built from the access token in token-based credentials, reading the
 * credentials afresh on each request. When the token has expired or been invalidated, it first
 * refreshes through the credentials' token manager and blocks until the refresh ends. Building a
 * token clears the invalidation flag, so InvalidateToken forces a refresh on the next request and
 * stays in effect until a token is built.
 */
using System;
using System.IdentityModel.Tokens;
using System.Security.Claims;
using System.Threading.Tasks;
using TalraLio.Client.API.Common.Wrappers;
using TalraLio.Core;
using TalraLio.Core.Credentials;
using TalraLio.Services.Common;
using TalraLio.Services.Factory.Interfaces;
using Logger = TalraLio.Client.API.Logging.ILogger;

namespace TalraLio.Client.API.Tokens
{
    internal class OpenIdSecurityTokenProvider : ISecurityTokenProvider, ITokenInvalidator
    {
        private readonly ICredentialsProvider _credentialsProvider;
        private readonly ISecurityTokenConverter _tokenConverter;
        private readonly IDateTimeWrapper _dateTimeWrapper;
        private readonly Logger _logger;
        private bool _isTokenInvalidated;

        public OpenIdSecurityTokenProvider(ICredentialsProvider credentialsProvider,
            ISecurityTokenConverter tokenConverter, Logger logger, IDateTimeWrapper dateTimeWrapper)
        {
            _credentialsProvider = credentialsProvider;
            _tokenConverter = tokenConverter;
            _logger = logger;
            _dateTimeWrapper = dateTimeWrapper;
        }

        public bool IsTokenInvalidated => _isTokenInvalidated;

        public SecurityToken GetSecurityToken()
        {
            // Throws InvalidCastException for credentials that are not ITokenCredentials.
            var credentials = (ITokenCredentials)_credentialsProvider.GetCredentials();

            if (TokenIsNotValid(credentials))
            {
                VerifyRefreshTokenAvailable(credentials);
                var task = RefreshTokensTask(credentials);
                // The task is created unstarted. GetResult blocks on it and rethrows a
                // SecurityTokenException directly rather than wrapped in an AggregateException.
                task.Start();

                return task.GetAwaiter().GetResult();
            }

            return CreateNewToken(credentials);
        }

        public void InvalidateToken() => _isTokenInvalidated = true;

        private void VerifyRefreshTokenAvailable(ITokenCredentials credentials)
        {
            // Refresh is refused only when both the access token and the refresh token are null.
            if (credentials.AccessToken == null && credentials.TokenManager.Tokens.RefreshToken == null)
            {
                throw new SecurityTokenException(ErrorCode.INVALID_SECURITY);
            }
        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so the token is invalid when it has been invalidated,
        /// or when an expiry exists and the current UTC time is past it. With no expiry and no
        /// invalidation, it counts as valid.
        /// </summary>
        private bool TokenIsNotValid(ITokenCredentials credentials) =>
            _isTokenInvalidated || credentials.Expiration.HasValue
                                && _dateTimeWrapper.UtcNow > credentials.Expiration.Value.ToUniversalTime();

        private SecurityToken CreateNewToken(ITokenCredentials credentials)
        {
            _isTokenInvalidated = false;
            // The token carries a single claim of type jwt holding the access token, with the
            // expiry converted to UTC.
            return _tokenConverter.Convert(new[] { new Claim("jwt", credentials.AccessToken) },
                credentials.Expiration.Value.ToUniversalTime());
        }

        private Task<SecurityToken> RefreshTokensTask(ITokenCredentials credentials)
            => new Task<SecurityToken>(() =>
                {
                    // Blocks on the asynchronous refresh. Any result other than NO_ERROR is
                    // logged, as a warning for an expired refresh token and as an error otherwise,
                    // then thrown as a SecurityTokenException carrying that code.
                    var result = credentials.TokenManager.RefreshTokensAsync(credentials.UserName).Result;
                    if (result != ErrorCode.NO_ERROR)
                    {
                        if (result == ErrorCode.REFRESH_TOKEN_EXPIRED)
                        {
                            _logger.Warn(
                                "Failed to refresh the access token. Refresh token is invalid. Please check IDS logs for more details");
                        }
                        else
                        {
                            _logger.Error($"Failed to refresh the access token: {result}");
                        }

                        throw new SecurityTokenException(result);
                    }

                    return CreateNewToken(credentials);
                },
                TaskCreationOptions.None);
    }
}
