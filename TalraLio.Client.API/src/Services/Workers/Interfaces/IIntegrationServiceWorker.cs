/*
 * Declares a single lookup that returns integration configurations for a set of integration ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TalraLio.Client.API.Converters;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Data.Extensions;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Services.Workers.Interfaces;
using TalraLio.Rest.Client.Common;
using TalraLio.Rest.Client.Tasks;
using TalraLio.Rest.Client.Tasks.Queries;
using TalraLio.Services.Common.Model;
using IntegrationConfiguration = TalraLio.Client.API.Model.IntegrationConfiguration;
using IntegrationConfigurationOrm = TalraLio.Client.API.Data.Model.IntegrationConfiguration;

namespace TalraLio.Client.API.Services.Workers.Interfaces
{
    using Integration = TalraLio.Rest.Client.Tasks.Models.Config.Integration;
    /// <summary>
    /// The public surface of <see cref="IntegrationServiceWorker"/> that its callers use (written from that class; the interface was missing).
    /// </summary>
    public interface IIntegrationServiceWorker
    {
        /// <summary>
        /// By the alias above, IntegrationConfiguration here is the client API model, not the
        /// data-layer IntegrationConfigurationOrm. The signature promises no order; ToSortedList in
        /// the workers namespace orders configurations by integration id when a stable order is
        /// needed.
        /// </summary>
        IEnumerable<IntegrationConfiguration> GetConfigs(IEnumerable<Guid> integrationIds);
    }
}
