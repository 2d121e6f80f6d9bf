/*
 * Attribute keys for task custom data. The values mix naming styles, so each must be used exactly
 * as written.
 */
namespace TalraLio.NetCommon
{
	public class BHTaskCustomAttributes
	{
		public const string StepDescription = "stepdesc";
		public const string RequestedDeadline = "requested_deadline";
		public const string FormInstanceId = "BHFormInstanceId";
		public const string ExternalId = "_externalIdProfile";
		public const string SpeechKitTranscriptionId = "SpeechKitTranscriptionId";
	}
}
