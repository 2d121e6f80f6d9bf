using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TalraLio.Client.API.Converters;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Data.Repositories;
using TalraLio.Client.API.Services.Workers.Interfaces;
using TalraLio.Client.Logging;
using TalraLio.Core;
using TalraLio.Rest.Client.Common;
using TalraLio.Rest.Client.Tasks;
using ApiModel = TalraLio.Client.API.Model.Priority;
using ApiPriority = TalraLio.Rest.Client.Tasks.Models.Priority.Priority;

namespace TalraLio.Client.API.Services.Workers.Interfaces
{
    using Model = TalraLio.Client.API.Data.Model.Priority;
    /// <summary>
    /// The public surface of <see cref="PriorityWorker"/> that its callers use (written from that class; the interface was missing).
    /// </summary>
    internal interface IPriorityWorker : IWorkerBase<Model, ApiModel>
    {
        Task<API.Model.QueryResult<ApiModel>> GetPriorities(Rest.Client.Tasks.Queries.FilteredQueryParameters filteredQueryParameters);
        Task<ApiModel> GetPriority(Guid priorityId);
    }
}
