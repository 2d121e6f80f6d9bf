using TalraLio.Client.API.Data.Model;
using System;
using System.Collections.Generic;

namespace TalraLio.Client.API.Data
{
    /// <summary>
    /// Manages updates to the local database
    /// </summary>
    internal interface ILocalDBManager
    {
        /// <summary>
        /// localeChanged reports whether the update changed the user's locale.
        /// </summary>
        void UpdateLocalCache(UserData user, out bool localeChanged);
        void UpdateUserData(UserData userData);
        UserData GetUserData(string userName);
        UserData GetUserData(Guid userId);
        /// <summary>
        /// Records the licence state of each client application.
        /// </summary>
        void UpdateLicenceState(List<ClientApplicationLicenceState> licenceStates);

        /// <summary>
        /// Returns the most recent sync timestamps from the database.
        /// </summary>
        SyncTimestamps GetSyncTimestamps();

        /// <summary>
        /// Returns the <see cref="SiteData"/> from the database.
        /// </summary>
        SiteData GetSiteData();

        /// <summary>
        /// Updates the <see cref="SiteData"/> of the local database.
        /// </summary>
        void UpdateSiteData(SiteData siteData);
    }
}
