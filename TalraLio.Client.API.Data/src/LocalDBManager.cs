/*
 * Reads and writes the user's cache rows through units of work from IUnitOfWorkProvider, each
 * method opening and disposing its own. Writes ask for a unit with true, change the repository and
 * call Save. Reads ask with false, run the query with AsNoTracking and return the first row, or
 * null, before the unit is disposed. UpdateLocalCache chains the two: a lookup by user id, then a
 * write.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Data.Model;

namespace TalraLio.Client.API.Data
{
    /// <summary>
    /// The signed-in user's own rows of the local cache: the user record (name, ids, locale, local
    /// credentials), the applications' licence states, the site data and the sync timestamps.
    /// </summary>
    internal class LocalDBManager : ILocalDBManager
    {
        /// <summary>
        /// Holds no rows itself; every call gets a fresh unit of work, so nothing is kept between
        /// calls.
        /// </summary>
        private readonly IUnitOfWorkProvider _unitOfWorkProvider;

        public LocalDBManager(IUnitOfWorkProvider unitOfWorkProvider)
        {
            _unitOfWorkProvider = unitOfWorkProvider ?? throw new ArgumentNullException(nameof(unitOfWorkProvider));
        }

        /// <summary>Stores the user; localeChanged tells whether a stored user had another locale.</summary>
        public void UpdateLocalCache(UserData user, out bool localeChanged)
        {
            if (user == null) throw new ArgumentNullException(nameof(user));

            // The lookup runs in its own unit before the write, so it sees the row as it was
            // stored before this update.
            var stored = GetUserData(user.UserId);
            // Example: a stored "User01" with locale en-GB and an incoming "user01" with de-DE
            // give true, since the id match ignores case; no stored user gives false.
            localeChanged = stored != null && stored.Locale != user.Locale;

            UpdateUserData(user);
        }

        public void UpdateUserData(UserData userData)
        {
            if (userData == null) throw new ArgumentNullException(nameof(userData));

            using (var unitOfWork = _unitOfWorkProvider.GetUnitOfWork(true))
            {
                unitOfWork.GetRepository<UserData>().AddOrUpdate(userData);
                unitOfWork.Save();
            }
        }

        public UserData GetUserData(string userName)
        {
            using (var unitOfWork = _unitOfWorkProvider.GetUnitOfWork(false))
            {
                // Both sides are lowered, so the match ignores case. FirstOrDefault runs the query
                // inside the using block, and AsNoTracking returns a detached entity the caller
                // can still use after the unit is gone.
                return unitOfWork.GetRepository<UserData>().GetAll().AsNoTracking()
                    .FirstOrDefault(user => user.UserId.ToLower() == userName.ToLower());
            }
        }

        public UserData GetUserData(Guid userId)
        {
            using (var unitOfWork = _unitOfWorkProvider.GetUnitOfWork(false))
            {
                // Matches the Guid exactly; returns null when no row has it.
                return unitOfWork.GetRepository<UserData>().GetAll().AsNoTracking()
                    .FirstOrDefault(user => user.UserGuid == userId);
            }
        }

        /// <summary>The given states replace every stored one (an application no longer listed is no longer licensed).</summary>
        public void UpdateLicenceState(List<ClientApplicationLicenceState> licenceStates)
        {
            if (licenceStates == null) throw new ArgumentNullException(nameof(licenceStates));

            using (var unitOfWork = _unitOfWorkProvider.GetUnitOfWork(true))
            {
                var repository = unitOfWork.GetRepository<ClientApplicationLicenceState>();
                // ToList reads all rows before they are deleted; the delete and the add share one
                // Save, and an empty list leaves the table empty.
                repository.DeleteAll(repository.GetAll().ToList());
                repository.Add(licenceStates);
                unitOfWork.Save();
            }
        }

        public SyncTimestamps GetSyncTimestamps()
        {
            using (var unitOfWork = _unitOfWorkProvider.GetUnitOfWork(false))
            {
                // With no ordering, this returns whichever row the query yields first, or null for
                // an empty table.
                return unitOfWork.GetRepository<SyncTimestamps>().GetAll().AsNoTracking().FirstOrDefault();
            }
        }

        public SiteData GetSiteData()
        {
            using (var unitOfWork = _unitOfWorkProvider.GetUnitOfWork(false))
            {
                return unitOfWork.GetRepository<SiteData>().GetAll().AsNoTracking().FirstOrDefault();
            }
        }

        public void UpdateSiteData(SiteData siteData)
        {
            if (siteData == null) throw new ArgumentNullException(nameof(siteData));

            using (var unitOfWork = _unitOfWorkProvider.GetUnitOfWork(true))
            {
                // Uses the same AddOrUpdate and Save steps as UpdateUserData, in a unit of its
                // own.
                unitOfWork.GetRepository<SiteData>().AddOrUpdate(siteData);
                unitOfWork.Save();
            }
        }
    }
}
