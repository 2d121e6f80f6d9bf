namespace TalraLio.Security.Identity.Abstractions
{
    /// <summary>
    /// Claims manager of the calling actor (ActorClaimsManager): the claims of the actor behind the
    /// current principal, read through the IClaimsManager members.
    /// </summary>
    public interface IActorClaimsManager : IClaimsManager
    {
    }
}
