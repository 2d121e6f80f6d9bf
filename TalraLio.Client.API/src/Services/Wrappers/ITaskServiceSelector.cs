
namespace TalraLio.Client.API.Services.Wrappers
{
    using System;
    using TalraLio.Client.Logging;
    using TalraLio.Rest.Client.Common;
    using TalraLio.Rest.Client.Tasks;
    using TalraLio.Services.Common.Model;
    using Microsoft.AspNetCore.JsonPatch;
    using Rest.Mapping;
    using wcf = Wrappers.Wcf;
    using provider = Providers;
    using M = Data.Model;
    /// <summary>
    /// The public surface of <see cref="TaskServiceSelector"/> that its callers use (written from that class; the interface was missing).
    /// </summary>
    public interface ITaskServiceSelector
    {
        ITaskServiceWrapper TaskService { get; }
    }
}
