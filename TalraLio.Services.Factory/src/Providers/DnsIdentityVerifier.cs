/*
 * Accepts a remote endpoint when any DNS claim in the authorization context matches the host name
 * of the expected DNS identity, ignoring case. It reports that expected identity for every
 * endpoint address.
 */
using System;
using System.Linq;
using System.IdentityModel.Claims;
using System.IdentityModel.Policy;
using System.ServiceModel;
using System.ServiceModel.Security;

namespace TalraLio.Services.Factory.Providers
{
    public class DnsIdentityVerifier : IdentityVerifier
    {
        private readonly EndpointIdentity _expectedIdentity;
        private readonly string _identityClaimResource;

        public DnsIdentityVerifier(DnsEndpointIdentity endpointIdentity)
        {
            _expectedIdentity = endpointIdentity ?? throw new ArgumentNullException("endpointIdentity");
            // A DnsEndpointIdentity's claim resource is its host name string, cached here for each
            // comparison.
            _identityClaimResource = (string)_expectedIdentity.IdentityClaim.Resource;
        }

        public override bool CheckAccess(EndpointIdentity identity, AuthorizationContext authContext)
        {
            if (authContext == null)
            {
                throw new ArgumentNullException("authContext");
            }

            // Claims from all claim sets are flattened into one list before matching. For example,
            // an expected "Server01" matches a DNS claim of "SERVER01". The identity argument is
            // not consulted.
            return authContext.ClaimSets.SelectMany(x => x)
                                        .Where(x => x.ClaimType == ClaimTypes.Dns)
                                        .Any(x => _identityClaimResource.Equals(x.Resource.ToString(), StringComparison.OrdinalIgnoreCase));
        }

        public override bool TryGetIdentity(EndpointAddress reference, out EndpointIdentity identity)
        {
            identity = _expectedIdentity;
            return true;
        }
    }
}
