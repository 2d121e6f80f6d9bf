// Stand-in for TalraLio.Rest.Client.Common (the maker's REST client base library, not served by any registry):
// where and how long a REST client talks to its service, and who supplies those settings per contract.
using System;

namespace TalraLio.Rest.Client.Common
{
    /// <summary>The address of a contract's service and, when set, the request timeout.</summary>
    public class ApiClientSetting
    {
        public Uri BaseAddress { get; set; }
        public TimeSpan? Timeout { get; set; }
    }

    /// <summary>Gives the settings for the client of one API contract type.</summary>
    public interface IApiClientSettingsProvider
    {
        ApiClientSetting Get(Type type);

        /// <summary>True when tasks go through the REST task service rather than the WCF hub service.</summary>
        bool IsRestTaskService { get; }
    }
}
