/*
 * Supplies a claims manager whose behaviour comes wholly from ClaimsManagerBase, fed by an
 * ActorClaimsProvider by default or by any IClaimsProvider passed in.
 */
using TalraLio.Security.Identity.Abstractions;
using TalraLio.Security.Identity.ClaimsManagers;
using TalraLio.Security.Identity.ClaimsProviders;

namespace TalraLio.Security.Identity
{
    public sealed class ActorClaimsManager : ClaimsManagerBase, IActorClaimsManager
    {
        private static ActorClaimsManager _claimsManager;
        /// <summary>
        /// Created with the parameterless constructor on first read and reused on later reads.
        /// </summary>
        public static IActorClaimsManager Instance => _claimsManager ?? (_claimsManager = new ActorClaimsManager());

        public ActorClaimsManager() : base(new ActorClaimsProvider())
        {
        }

        public ActorClaimsManager(IClaimsProvider claimsProvider) : base(claimsProvider)
        {
        }
    }
}
