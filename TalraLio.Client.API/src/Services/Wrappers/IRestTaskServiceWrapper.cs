/*
 * Adds two REST-only calls to the task service wrapper contract: pushing a changed task back to
 * the service, and fetching a filtered list of task references with its total count.
 */
using TalraLio.Client.API.Services.Models;
using TalraLio.Client.API.Services.Wrappers.Rest.Mapping;
using TalraLio.Rest.Client.Common;
using TalraLio.Rest.Client.Tasks;
using TalraLio.Rest.Client.Tasks.Queries;
using TalraLio.Services.Common.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.JsonPatch;
using Refit;
using Task=TalraLio.Client.API.Data.Model.Task;
using System.Net;
using TalraLio.Rest.Client.Tasks.Models.Task.Enums;
using TalraLio.Rest.Client.Tasks.Models.Task.Requests;
using TalraLio.Rest.Client.Tasks.Models.Task.Responses;
using System.Globalization;
using TalraLio.Client.Logging;

namespace TalraLio.Client.API.Services.Wrappers
{
    /// <summary>
    /// The public surface of <see cref="TaskServiceWrapper"/> that its callers use (written from that class; the interface was missing).
    /// </summary>
    public interface IRestTaskServiceWrapper : ITaskServiceWrapper
    {
        /// <summary>
        /// TaskServiceWrapper sends the task's ETag with the patch, so the service can reject a
        /// stale update. A 304 Not Modified counts as success.
        /// </summary>
        void Update(Task task);
        /// <summary>
        /// totalCount is null when the X-Total-Count header is absent or is not an int. A locale of
        /// zero or below, or an unknown LCID, falls back to the current UI culture.
        /// </summary>
        ICollection<TaskReferenceResponse> GetTasks(FilteredTaskQueryParameters filteredQueryParameters, out int? totalCount, int locale);
    }
}
