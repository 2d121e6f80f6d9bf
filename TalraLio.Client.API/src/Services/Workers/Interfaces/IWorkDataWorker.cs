using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Converters;
using TalraLio.Client.API.Extensions;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Workers.Interfaces;
using TalraLio.Core;
using TalraLio.Rest.Client.Tasks.Queries;
using System;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;

namespace TalraLio.Client.API.Services.Workers.Interfaces
{
    /// <summary>
    /// The public surface of <see cref="WorkDataWorker"/> that its callers use (written from that class; the interface was missing).
    /// </summary>
    public interface IWorkDataWorker
    {
        TalraLio.Client.API.Model.WorkData GetUserWorkData(Guid userId, bool includeWorkTypes, ISessionInfo sessionInfo);
    }
}
