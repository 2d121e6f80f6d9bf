/*
 * Holds the signed-in user's id, company, names, identity provider, locale and role. The setters
 * are internal, so only this assembly fills it, for example SessionInfo.SetClientId for ClientId.
 */
using TalraLio.NetCommon;
using System;

namespace TalraLio.Client.API.Comms.Session
{
    /// <summary>
    /// Contains data about the currently logged in user.
    /// </summary>
    public class UserInfo
    {
        public Guid UserId { get; internal set; }
        public Guid? CompanyId { get; internal set; }
        public string UserName { get; internal set; }
        public string DisplayName { get; internal set; }
        public Guid ClientId { get; internal set; }
        public string IdentityProvider { get; internal set; }
        public int Locale { get; internal set; }
        public UserRole UserRole { get; internal set; }
    }
}
