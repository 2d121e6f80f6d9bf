/*
 * Option flags that JsonSerializer reads once, when it first builds its Newtonsoft settings; by
 * default they give camel case, ISO dates and omitted nulls.
 */
namespace TalraLio.Client.API.Serialization
{
    public class JsonSerializerSettings
    {
        public bool UseJsTimeSpanFormat { get; set; } = true;

        public bool UseIsoDateFormat { get; set; } = true;

        public bool IgnoreNullValues { get; set; } = true;

        public bool IgnoreMissingMembers { get; set; } = true;

        public bool UseIndentation { get; set; } = false;
    }
}
