using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using AutoMapper;
using TalraLio.Client.API.Extensions;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Workers.Interfaces;
using TalraLio.Core;
using TalraLio.Rest.Client.Common;
using TalraLio.Rest.Client.Healthcare;
using TalraLio.Rest.Client.Healthcare.Models;
using Task = System.Threading.Tasks.Task;

namespace TalraLio.Client.API.Services.Workers.Interfaces
{
    /// <summary>
    /// The public surface of <see cref="HealthcareWorker"/> that its callers use (written from that class; the interface was missing).
    /// </summary>
    public interface IHealthcareWorker
    {
        Task AddLastActionedByAsync(HealthcareTaskActionedBy actionedBy);
        Task DeleteLastActionedByAsync(HealthcareTaskActionedBy actionedBy);
        Task SplitLastActionedByAsync(HealthcareTaskActionedBy actionedBy);
        Task<Dictionary<string, string>> GetFhirDataMappingsAsync();
    }
}
