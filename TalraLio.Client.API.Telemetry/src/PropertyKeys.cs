/*
 * Key names for the standard properties and the event category; nameof makes each value equal its
 * identifier, so CompanyId is "CompanyId". None equals a Telemetry.FieldNames value, so "Broker
 * address" and "BrokerAddress" can sit side by side.
 */
namespace TalraLio.Client.API.Telemetry
{
    public static class PropertyKeys
    {
        public const string ApplicationVersion = nameof(ApplicationVersion);
        public const string Application = nameof(Application);
        public const string Category = nameof(Category);
        public const string SiteMode = nameof(SiteMode);
        public const string CompanyId = nameof(CompanyId);
        public const string UserId = nameof(UserId);
        public const string UserRole = nameof(UserRole);
        public const string SessionId = nameof(SessionId);
        public const string Offline = nameof(Offline);
        public const string BrokerAddress = nameof(BrokerAddress);
    }
}
