/*
 * Read-only view of a session: its state, user, licence states and application, with SessionId the
 * only member that can be set.
 */
using System;
using System.Collections.Generic;
using TalraLio.Client.API.Comms.Session.States;
using TalraLio.Client.API.Model;

namespace TalraLio.Client.API.Comms.Session
{
    public interface ISessionInfo
    {
        State           State          { get; }
        Guid            SessionId      { get; set; }
        UserInfo        UserInfo       { get; }
        IReadOnlyCollection<ClientApplicationLicenceState> LicenceStates { get; }
        Common.Constants.TalraLioApplication Application { get; }
    }
}
