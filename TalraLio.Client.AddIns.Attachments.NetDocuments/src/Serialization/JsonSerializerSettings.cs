/*
 * Options that JsonSerializer reads once to build its Json.NET settings; every option except
 * UseIndentation defaults to true.
 */
namespace TalraLio.Client.AddIns.Attachments.NetDocuments.Serialization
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
