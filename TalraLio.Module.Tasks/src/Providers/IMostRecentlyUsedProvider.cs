/*
 * Declares an internal provider contract that returns profiling form controls, data values looked
 * up by source id, and the requesting user.
 */
using TalraLio.Client.API.Model;
using TalraLio.Module.Tasks.Models;
using User = TalraLio.Client.API.Model.User;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TalraLio.Module.Tasks.Providers
{
    /// <summary>
    /// The requested-by lookup is the only asynchronous member.
    /// </summary>
    internal interface IMostRecentlyUsedProvider
    {
        List<MostRecentlyUsedControl> GetProfilingForm();
        /// <summary>
        /// parentValue defaults to null when omitted, so callers can look up values by source id
        /// alone.
        /// </summary>
        List<DataValue> GetValuesBySourceId(Guid sourceId, string parentValue = null);
        Task<User> GetRequestedByAsync();
    }
}
