using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using TalraLio.Api.Sync.Contracts.Sync;
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Synchronisation.SignalR;
using TalraLio.NetCommon;

namespace TalraLio.Client.API.Synchronisation
{
    /// <summary>
    /// The public surface of <see cref="SyncDataConverter"/> that its callers use (written from that class; the interface was missing).
    /// </summary>
    public interface ISyncDataConverter
    {
        SyncContent GetContent(SyncData syncData, UserInfo userInfo);
        Data.Model.SyncHeader GetSyncHeader(ReSyncHeader header, UserInfo userInfo);
        Data.Model.SyncHeader GetSyncHeader(TalraLio.Api.Sync.Contracts.Sync.SyncHeader header, UserInfo userInfo);
    }
}
