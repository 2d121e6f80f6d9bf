/*
 * Write-only contract for storing the session's user, client id, licence states and client
 * details; ISessionService's StartSession and Logon take it as a parameter.
 */
using System;
using System.Collections.Generic;
using TalraLio.Client.API.Model;
using TalraLio.Services.Common.Model.Headers;

namespace TalraLio.Client.API.Comms.Session
{
    internal interface ISessionUserManager
    {
        void SetSessionUser(UserInfo userInfo);
        void SetClientId(Guid clientId);
        void SetLicenceStates(IEnumerable<ClientApplicationLicenceState> licenceStates);
        void SetClientDetails(ClientDetails details);
    }
}
