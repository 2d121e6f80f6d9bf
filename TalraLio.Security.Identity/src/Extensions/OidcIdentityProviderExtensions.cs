/*
 * Refreshes an OIDC identity provider's settings from its discovery document. It fetches the
 * document, serializes each signing key to JSON, and replaces idp.Settings in a single assignment
 * only when discovery succeeds. The start, the success and the failure are each logged with their
 * own event id.
 */
using TalraLio.Core;
using TalraLio.Core.IdentityProviders;
using TalraLio.Logging;
using TalraLio.Security.Identity.Serialization;
using IdentityModel.Client;
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace TalraLio.Security.Identity.Extensions
{
	internal static class OidcIdentityProviderExtensions
	{
		internal static async Task UpdateSettingsAsync(this OidcIdentityProvider idp, IJsonSerializer jsonSerializer, Func<HttpClient> httpClientFactory = null)
		{
			CalriNor.Info($"Starting OIDC settings update for {idp.Url}.", (int)BHServiceEvent.Security_OidcSettingsUpdateStarted);

			var request = new DiscoveryDocumentRequest
			{
				Address = idp.Url,
				Policy = new DiscoveryPolicy
				{
					ValidateIssuerName = false //to support asp.net identity which does not support issuer name validation
				}
			};

			DiscoveryDocumentResponse disco = null;

			// The client is disposed in the finally block whether it was created here or returned
			// by the factory, so the factory must hand out an instance the caller no longer needs.
			var client = httpClientFactory == null ? new HttpClient() : httpClientFactory();
			try
			{
				//http://identitymodel.readthedocs.io/en/release/client/discovery.html
				disco = await client.GetDiscoveryDocumentAsync(request).ConfigureAwait(false);

				// An error response becomes an InvalidOperationException. The first catch below
				// rethrows that type without logging, so only other exceptions reach the error
				// log.
				if (disco.IsError)
				{
					throw new InvalidOperationException($"Failed to load discovery document for idp {idp.Url}: {disco.Error}.");
				}
				else
				{
					var jsonKeys = new System.Collections.Generic.List<string>();
					var kidList = new System.Collections.Generic.List<string>();
					
					// Key ids are collected for the log line only. Keys without a kid are still
					// serialized, and a missing key set leaves JsonValidationKeys empty.
					if (disco.KeySet?.Keys != null)
					{
						foreach (var key in disco.KeySet.Keys)
						{
							jsonKeys.Add(jsonSerializer.Serialize(key));
							if (!string.IsNullOrEmpty(key.Kid))
							{
								kidList.Add(key.Kid);
							}
						}
					}
					
					idp.Settings = new OpenIdSettings
					{
						TokenEndpoint = disco.TokenEndpoint,
						AuthorizeEndpoint = disco.AuthorizeEndpoint,
						EndSessionEndpoint = disco.EndSessionEndpoint,
						UserInfoEndpoint = disco.UserInfoEndpoint,
						JwksUri = disco.JwksUri,
						JsonValidationKeys = jsonKeys
					};
					
					// Two keys with kids a and b log "a, b"; with no kids the log reads "none".
					var kidListStr = kidList.Count > 0 ? string.Join(", ", kidList) : "none";
					CalriNor.Info($"OIDC settings update completed successfully for {idp.Url}. Issuer: {disco.Issuer}. Key IDs: {kidListStr}", (int)BHServiceEvent.Security_OidcSettingsUpdateComplete);
				}
			}
			catch (InvalidOperationException)
			{
				throw; // Re-throw InvalidOperationException without wrapping
			}
			catch (Exception ex)
			{
				var errorMessage = new StringBuilder();
				errorMessage.AppendLine($"OIDC settings update failed for {idp.Url}.");
				errorMessage.AppendLine($"Error: {ex.ToString()}");
				CalriNor.Error(errorMessage.ToString(), (int)BHServiceEvent.Security_OidcSettingsUpdateFailed);
				throw;
			}
			finally
			{
				client.Dispose();
			}
		}
	}
}
