using System;
using System.Collections.Generic;
using System.Linq;
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Converters;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Data.Repositories;
using TalraLio.Client.API.Services.Workers.Interfaces;

namespace TalraLio.Client.API.Services.Workers.Interfaces
{
    /// <summary>
    /// The public surface of <see cref="ProfilingWorker"/> that its callers use (written from that class; the interface was missing).
    /// </summary>
    internal interface IProfilingWorker : IWorkerBase<Data.Model.Profiling.WorkType, Model.Profiling.WorkType>
    {
        ISessionInfo SessionInfo { get; set; }
        IEnumerable<Model.Profiling.WorkType> GetWorkTypesForUser(Guid userId, TalraLio.NetCommon.WorkTypeUsage usage);
        IEnumerable<Model.Profiling.WorkType> GetLocalWorkTypes(Guid userId);
        void UpdateLocalCache(Guid userId, IList<Data.Model.Profiling.WorkType> workTypes);
    }
}
