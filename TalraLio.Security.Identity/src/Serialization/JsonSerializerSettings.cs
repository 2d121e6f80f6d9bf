/*
 * Options for the project's JSON serializer. By default, output is compact, uses ISO dates and
 * camel case, omits nulls and ignores unknown members.
 */
namespace TalraLio.Security.Identity.Serialization
{
	internal class JsonSerializerSettings
	{
		internal bool UseIndentation { get; set; }
		internal bool UseJsTimeSpanFormat { get; set; } = true;
		internal bool UseIsoDateFormat { get; set; } = true;

		internal bool IgnoreNullValues { get; set; } = true;
		internal bool IgnoreMissingMembers { get; set; } = true;
	}
}
