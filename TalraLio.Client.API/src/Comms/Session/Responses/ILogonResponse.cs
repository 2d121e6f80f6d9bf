/*
 * Logon response extending IResponse with the authentication result, its only settable member,
 * plus user, database, optional company and role.
 */
using System;
using TalraLio.Core.Authentication;
using TalraLio.NetCommon;

namespace TalraLio.Client.API.Comms.Session.Responses
{
    public interface ILogonResponse : IResponse
    {
        AuthenticationResult Result { get; set; }
        Guid                 UserId { get; }
        Guid                 DatabaseId { get; }

        Guid?                CompanyId { get; }
        UserRole             UserRole { get; }
    }
}
