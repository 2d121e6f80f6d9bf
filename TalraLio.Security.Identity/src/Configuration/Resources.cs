/*
 * Holds a flat set of string constants, each naming one permission-guarded resource, with every
 * value spelled exactly like its identifier. The class has no state and no methods, so callers
 * read the constants directly and there is no call order to keep. Entries are sorted
 * alphabetically by name. Prefixed families such as Audit and Historic sit beside their plain
 * counterparts as separate names.
 */
namespace TalraLio.Security.Identity.Configuration
{
    /// <summary>
    /// The resources (kinds of thing) that permission policies guard, by name. PolicyBuilder keys its resource and action pairs with these.
    /// </summary>
    public static class Resources
    {
        /// <summary>
        /// These are const, so the compiler copies each value into every assembly that references
        /// it. If a value changes, those assemblies must be rebuilt as well; otherwise they keep
        /// comparing against the old string.
        /// </summary>
        public const string ActivationLinks = "ActivationLinks";
        public const string ActivityClasses = "ActivityClasses";
        public const string AudioSettings = "AudioSettings";
        /// <summary>
        /// Twenty-six Audit-prefixed names run from here to AuditWorkflows. Each is a distinct
        /// string from its unprefixed counterpart where one exists; for example, "AuditWorkflows"
        /// and "Workflows" name two different resources.
        /// </summary>
        public const string AuditActivities = "AuditActivities";
        public const string AuditActivityClasses = "AuditActivityClasses";
        public const string AuditDepartments = "AuditDepartments";
        public const string AuditFolders = "AuditFolders";
        public const string AuditForms = "AuditForms";
        public const string AuditGroupHierarchy = "AuditGroupHierarchy";
        public const string AuditGroups = "AuditGroups";
        public const string AuditLanguagesText = "AuditLanguagesText";
        public const string AuditPermissions = "AuditPermissions";
        public const string AuditPriorities = "AuditPriorities";
        public const string AuditShiftHours = "AuditShiftHours";
        public const string AuditShifts = "AuditShifts";
        public const string AuditTaskAttributes = "AuditTaskAttributes";
        public const string AuditTaskDeadlineStates = "AuditTaskDeadlineStates";
        public const string AuditTasks = "AuditTasks";
        public const string AuditUserDepartments = "AuditUserDepartments";
        public const string AuditUserWorkHours = "AuditUserWorkHours";
        public const string AuditUsers = "AuditUsers";
        public const string AuditViews = "AuditViews";
        public const string AuditWorkTypes = "AuditWorkTypes";
        public const string AuditWorkflowStateTypes = "AuditWorkflowStateTypes";
        public const string AuditWorkflowStepProperties = "AuditWorkflowStepProperties";
        public const string AuditWorkflowStepStates = "AuditWorkflowStepStates";
        public const string AuditWorkflowStepTypes = "AuditWorkflowStepTypes";
        public const string AuditWorkflowSteps = "AuditWorkflowSteps";
        public const string AuditWorkflows = "AuditWorkflows";
        /// <summary>
        /// Plain resource names resume here in alphabetical order. Some, such as Company and
        /// CompanySettings, share a prefix but remain separate values, so matching one never
        /// matches the other.
        /// </summary>
        public const string Claims = "Claims";
        public const string Company = "Company";
        public const string CompanySettings = "CompanySettings";
        public const string DataFields = "DataFields";
        public const string DataValues = "DataValues";
        public const string Deadline = "Deadline";
        public const string Departments = "Departments";
        public const string Dispatcher = "Dispatcher";
        public const string FileMetadata = "FileMetadata";
        public const string Folders = "Folders";
        public const string FormTemplates = "FormTemplates";
        public const string Forms = "Forms";
        public const string Groups = "Groups";
        /// <summary>
        /// Five Historic-prefixed names follow. HistoricUserDepts uses a shorter form than
        /// AuditUserDepartments, so a lookup that pairs families by suffix would not line these two
        /// up.
        /// </summary>
        public const string HistoricDepartments = "HistoricDepartments";
        public const string HistoricOffices = "HistoricOffices";
        public const string HistoricTasks = "HistoricTasks";
        public const string HistoricUserDepts = "HistoricUserDepts";
        public const string HistoricUsers = "HistoricUsers";
        public const string InboxMappings = "InboxMappings";
        public const string Integrations = "Integrations";
        public const string LegacyFederated = "LegacyFederated";
        public const string Licence = "Licence";
        public const string LicenceCheck = "LicenceCheck";
        public const string Office = "Office";
        public const string Password = "Password";
        public const string Permissions = "Permissions";
        public const string Priorities = "Priorities";
        public const string Reports = "Reports";
        public const string Rights = "Rights";
        public const string Security = "Security";
        public const string SecurityToken = "SecurityToken";
        public const string ServiceAttributes = "ServiceAttributes";
        /// <summary>
        /// The value repeats the identifier letter for letter. Anything that stores or compares
        /// this resource name must use exactly this string.
        /// </summary>
        public const string ServiceNotitifications = "ServiceNotitifications";
        public const string ServiceSettings = "ServiceSettings";
        public const string ServiceStatus = "ServiceStatus";
        public const string Session = "Session";
        public const string ShiftHours = "ShiftHours";
        public const string Shifts = "Shifts";
        public const string Synchronisations = "Synchronisations";
        public const string Timestamp = "Timestamp";
        public const string UserActivity = "UserActivity";
        public const string UserRelationships = "UserRelationships";
        public const string Users = "Users";
        public const string WorkTypes = "WorkTypes";
        /// <summary>
        /// A new resource belongs in its alphabetical place and needs a value no other constant
        /// uses. Two constants holding the same string would name the same resource.
        /// </summary>
        public const string Workflows = "Workflows";
    }
}
