/*
 * Declares one generic method that gets a worker by its type.
 */
using System;
using System.Threading.Tasks;
using System.Diagnostics.CodeAnalysis;
using AutoMapper;
using TalraLio.Client.API.Services.Workers.Interfaces;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Converters;
using TalraLio.Client.API.Wrappers;
using TalraLio.Client.API.Services.Providers;
using TalraLio.Client.API.Services.Helpers;
using TalraLio.Client.API.Services.Providers.Interfaces;
using TalraLio.Client.API.Common.Utility;
using TalraLio.Client.API.Replication;
using TalraLio.Client.API.Common.Wrappers;
using TalraLio.Client.API.Serialization;
using TalraLio.Client.API.Configuration;
using TalraLio.Client.API.Logging;
using TalraLio.Client.Common.Configuration;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.API.Services.Wrappers;
using TalraLio.Rest.Client.Common;
using TalraLio.Rest.Client.Files;
using TalraLio.Rest.Client.Healthcare;
using TalraLio.Rest.Client.Org;
using TalraLio.Rest.Client.ServiceRegistry;
using TalraLio.Rest.Client.Tasks;

namespace TalraLio.Client.API.Services.Workers.Interfaces
{
    /// <summary>
    /// The public surface of <see cref="WorkerFactory"/> that its callers use (written from that class; the interface was missing).
    /// </summary>
    public interface IWorkerFactory
    {
        /// <summary>
        /// T has no constraint, so any type compiles at the call site. The implementing factory
        /// decides which types yield a worker and whether a call returns a new or a shared
        /// instance.
        /// </summary>
        T CreateWorker<T>();
    }
}
