/*
 * Declares the local cache operations available to the session. They cover user data by id or
 * name, site data, sync timestamps, offline logon that returns a UserInfo from credentials, and
 * licence state updates. There is also a locale-changed flag read with HasLocaleChanged and reset
 * with ClearLocaleChanged, and a ReleaseLock call.
 */
using System;
using System.Collections.Generic;
using TalraLio.Client.API.Data.Model;
using TalraLio.Core.Credentials;
using TalraLio.NetCommon;
using TalraLio.Rest.Client.Org.Models;

namespace TalraLio.Client.API.Comms.Session
{
    internal interface ILocalCacheManager
    {
        void ClearUserData(string username, ICredentials credentials);
        SiteData GetSiteData();
        SyncTimestamps GetSyncTimestamps();
        UserData GetUserData(Guid userId);
        UserData GetUserData(string userName);
        void InitialiseLocalCache(ICredentials credential);
        UserInfo LogonOffline(ICredentials credentials, int locale);
        void UpdateLocalLicenceStates(List<ClientApplicationLicenceState> applicationLicenceStates);
        void UpdateUserData(UserData userData);
        Guid UpdateUserData(ICredentials credentials, UserInfo userInfo);
        void UpdateSiteData(ICredentials credentials, Guid? companyId, SiteResponse siteDetails);
        bool HasLocaleChanged();
        void ClearLocaleChanged();
        void ReleaseLock();
    }
}
