/*
 * Switches for JsonSerializer; all default to on except indentation, and they are read once, when
 * serialization settings are first built.
 */
namespace TalraLio.Client.Oidc.Serialization
{
    public class JsonSerializerSettings
    {
        public bool UseIndentation { get; set; }

        public bool UseJsTimeSpanFormat { get; set; } = true;

        public bool UseIsoDateFormat { get; set; } = true;

        public bool IgnoreNullValues { get; set; } = true;

        public bool IgnoreMissingMembers { get; set; } = true;
    }
}
