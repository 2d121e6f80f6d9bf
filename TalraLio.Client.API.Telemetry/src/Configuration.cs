/*
 * Holds the values that Init reads to set up the SDK client and that AddStandardProperties stamps
 * on each item. IConfiguration exposes them read-only, while Configuration lets the client update
 * the session fields in place.
 */
namespace TalraLio.Client.API.Telemetry
{
    using System;
    using TalraLio.Client.API.Common.Constants;
    using TalraLio.NetCommon;
    using TalraLio.Services.Common.Model;

    public interface IConfiguration
    {
        TalraLioApplication Application { get; }
        string ApplicationVersion { get; }
        string BrokerAddress { get; }
        Guid? CompanyId { get; }
        string ComputerName { get; }
        string InstrumentationKey { get; }
        bool IsOffline { get; }
        SiteMode SiteMode { get; }
        Guid UserId { get; }
        UserRole UserRole { get; }
    }

    public class Configuration : IConfiguration
    {
        /// <summary>
        /// A new GUID per instance, fixed for that instance's lifetime. It is not part of
        /// IConfiguration and SetSessionInfo leaves it alone, so only a new Configuration gets a
        /// new session id.
        /// </summary>
        public readonly string SessionId;

        public Configuration()
        {
            this.SessionId = Guid.NewGuid().ToString();
        }

        public string ApplicationVersion { get; set; } = null;
        public TalraLioApplication Application { get; set; }
        /// <summary>
        /// If left null, Init disables sending.
        /// </summary>
        public string InstrumentationKey { get; set; } = null;

        public SiteMode SiteMode { get; set; }
        public Guid? CompanyId { get; set; }
        public Guid UserId { get; set; }
        public UserRole UserRole { get; set; }

        public string ComputerName { get; set; }
        public bool IsOffline { get; set; }
        public string BrokerAddress { get; set; }
    }
}
