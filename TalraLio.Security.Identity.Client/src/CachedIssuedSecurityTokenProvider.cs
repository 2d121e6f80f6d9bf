/*
 * Issued-token provider that returns the token held in the credentials' cache while it is valid,
 * and otherwise fetches a token through the wrapped provider and stores it. The constructor copies
 * the wrapped provider's issuer, binding, security and request settings onto this instance. It
 * also registers a Closed handler, so the wrapped provider is shut down together with this one.
 */
using System;
using System.IdentityModel.Tokens;
using System.ServiceModel;
using System.ServiceModel.Security.Tokens;

namespace TalraLio.Security.Identity.Client
{
	public class CachedIssuedSecurityTokenProvider : IssuedSecurityTokenProvider, IDisposable
	{
		private CachedClientCredentials ClientCredentials { get; set; }
		private IssuedSecurityTokenProvider InnerProvider { get; set; }

		public CachedIssuedSecurityTokenProvider(IssuedSecurityTokenProvider provider, CachedClientCredentials clientCredentials)
		{
			InnerProvider = provider;
			ClientCredentials = clientCredentials;
			// A faulted provider throws on Close, so it is aborted instead.
			Closed += (sender, e) =>
			{
				if (InnerProvider.State == CommunicationState.Faulted)
				{
					InnerProvider.Abort();
				}
				else
				{
					InnerProvider.Dispose();
				}
			};

			// These values are copied so that this instance reports the same configuration as the
			// provider it wraps.
			CacheIssuedTokens = provider.CacheIssuedTokens;
			IdentityVerifier = provider.IdentityVerifier;
			IssuedTokenRenewalThresholdPercentage = provider.IssuedTokenRenewalThresholdPercentage;
			IssuerAddress = provider.IssuerAddress;
			IssuerBinding = provider.IssuerBinding;
			foreach(var endpointBehavior in provider.IssuerChannelBehaviors)
			{
				IssuerChannelBehaviors.Add(endpointBehavior);
			}
			KeyEntropyMode = provider.KeyEntropyMode;
			MaxIssuedTokenCachingTime = provider.MaxIssuedTokenCachingTime;
			MessageSecurityVersion = provider.MessageSecurityVersion;
			SecurityAlgorithmSuite = provider.SecurityAlgorithmSuite;
			SecurityTokenSerializer = provider.SecurityTokenSerializer;
			TargetAddress = provider.TargetAddress;
			foreach(var tokenRequestParameter in provider.TokenRequestParameters)
			{
				TokenRequestParameters.Add(tokenRequestParameter);
			}

			// The wrapped provider is opened only when it has a token serializer; GetTokenCore
			// repeats the same check.
			if (InnerProvider.SecurityTokenSerializer != null)
			{
				InnerProvider.Open();
			}
		}

		protected override SecurityToken GetTokenCore(TimeSpan timeout)
		{
			if(InnerProvider.SecurityTokenSerializer != null)
			{
				// The wrapped provider is opened only from states other than Opened, Faulted,
				// Closing and Opening, such as Created.
				if (InnerProvider.State != CommunicationState.Opened && InnerProvider.State != CommunicationState.Faulted &&
			InnerProvider.State != CommunicationState.Closing && InnerProvider.State != CommunicationState.Opening)
				{
					InnerProvider.Open();
				}
			}
			
			SecurityToken token;

			// Example: a cached token valid to 10:00 UTC is reused at exactly 10:00 and refetched
			// from 10:00:01. Storing the new token clears any invalidation and raises
			// TokenUpdated.
			if (ClientCredentials.TokenCache.IsValidToken())
			{
				token = ClientCredentials.TokenCache.Token;
			}
			else
			{
				token = InnerProvider.GetToken(timeout);
				ClientCredentials.TokenCache.Token = token;
			}

			return token;
		}

		void IDisposable.Dispose()
		{
			Dispose();
		}
	}
}
