/*
 * Constant string keys for document type fields. Each value matches its name exactly, mixed casing
 * included (documentTypeGuid, Description), so a changed value no longer matches a key stored or
 * compared under the old text.
 */
namespace TalraLio.Core
{
    public static class DocumentTypeFields
    {
        public const string documentTypeGuid = "documentTypeGuid";
        public const string displayName = "displayName";
        public const string Description = "Description";
        public const string filename = "filename";
        public const string saveLocation = "saveLocation";
        /// <summary>
        /// The add and remove keys come in pairs and carry department changes separately.
        /// </summary>
        public const string departmentsUsedByAdd = "departmentsUsedByAdd";
        public const string departmentsUsedByRemove = "departmentsUsedByRemove";
        public const string defaultWorkflow = "defaultWorkflow";
        public const string defaultPriority = "defaultPriority";
        /// <summary>
        /// The effort estimate keys sit beside the EffortEstimateType enum.
        /// </summary>
        public const string EffortEstimateType = "EffortEstimateType";
        public const string EffortEstimateCostMultiplier = "EffortEstimateCostMultiplier";
        public const string EffortEstimate = "EffortEstimate";
        public const string Disabled = "Disabled";

        public const string FormId = "FormId";

        public const string IsGlobal = "IsGlobal";

        public const string Usage = "Usage";

        public const string DeadlineManagement = "DeadlineManagement";

        public const string Version = "Version";
    }
}
