/*
 * Updates, asynchronously, the workflows held for one user id from a batch of data-layer Workflow
 * objects.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TalraLio.Client.API.Services.Workers.Interfaces
{
    using Data.Model;
    public interface IApiWorkflowCacheWorker
    {
        System.Threading.Tasks.Task Update(Guid userId, IEnumerable<Workflow> workflows);
    }
}
