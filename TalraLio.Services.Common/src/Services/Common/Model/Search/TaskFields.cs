/*
 * Exposes fixed task field names as static string properties, so callers use one shared key
 * instead of repeating literals.
 */
namespace TalraLio.Services.Common.Model.Search
{
    public class TaskFields
    {
        /// <summary>
        /// All seven ExternalRef keys below return text identical to their property names.
        /// </summary>
        public static string ExternalRefId => "ExternalRefId";

        public static string ExternalRefCorrelationId => "ExternalRefCorrelationId";

        public static string ExternalRefDestId => "ExternalRefDestId";

        public static string ExternalRefType => "ExternalRefType";

        public static string ExternalRefState => "ExternalRefState";

        public static string ExternalRefDestIdPending => "ExternalRefDestIdPending";

        public static string ExternalRefDestIdDownloaded => "ExternalRefDestIdDownloaded";

        public static string LockedById => "LockedById";

        public static string StateId => "StateId";

        public static string WorkflowStepTypeId => "WorkflowStepTypeId";

        public static string CompanyId => "CompanyId";

        public static string FolderId => "FolderId";

        /// <summary>
        /// Returns "Author" rather than the property name, so a key built from the property name
        /// would not match this one.
        /// </summary>
        public static string RequestedById => "Author";

        /// <summary>
        /// This value has no "Id" suffix, unlike the property name.
        /// </summary>
        public static string SubmittedById => "SubmittedBy";

        /// <summary>
        /// The value ends in "UserId" where the property name ends in "Id".
        /// </summary>
        public static string CompletedById => "CompletedByUserId";
    }
}
