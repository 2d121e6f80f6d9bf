using System.Collections.Generic;

namespace TalraLio.Client.API.Services.Interfaces
{
    /// <summary>
    /// Checks the current user's rights and reports rights changes.
    /// </summary>
    public interface IUserRightService : IClientService
    {
        bool UserHasRight(System.Guid rightId);

        /// <summary>
        /// True only if the user holds every right in the collection.
        /// </summary>
        bool UserHasAllRights(ICollection<System.Guid> rightIds);

        /// <summary>
        /// Tells whether the user holds a subset of the given rights. Compare with
        /// UserHasAllRights.
        /// </summary>
        bool UserHasSubsetOfRights(ICollection<System.Guid> rightIds);
        /// <summary>
        /// Raised when the user's rights change.
        /// </summary>
        event RightsModifiedHandler RightsModified;

        /// <summary>
        /// Signalling that Token Renewal has changed.  This might be for a number of reasons.
        /// </summary>
        event System.Action<bool> EnableTokenRenewal;
    }
}
