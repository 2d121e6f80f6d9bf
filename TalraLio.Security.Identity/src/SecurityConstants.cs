/*
 * Collects the string names of actions and resources, plus two long token expiry values, into
 * nested static classes of constants. Actions holds verbs, Resources holds the things they apply
 * to, and nested Legacy, Audit and TimeCapture classes keep further sets. Most of those nested
 * values carry a prefix such as "Audit" or "TimeCapture", so they differ from the plain Resources
 * strings. Every member is const, so the C# compiler copies each value into the assemblies that
 * use it, and a changed value reaches them only once they are rebuilt.
 */
namespace TalraLio.Security.Identity
{
    public static class SecurityConstants
    {
        /// <summary>
        /// MaxTokenExpiryTime is computed from this at compile time, so changing it also moves the
        /// maximum.
        /// </summary>
        public const long TokenExpiryTime = 54000000000L;
        /// <summary>
        /// Twice the normal value: 54000000000 * 2 = 108000000000, far inside the range of long.
        /// </summary>
        public const long MaxTokenExpiryTime = TokenExpiryTime * 2L;

        /// <summary>
        /// Each action value is the same text as its field name, so a string seen at run time maps
        /// straight back to the constant.
        /// </summary>
        public static class Actions
        {
            public const string View = "View";
            public const string ViewOwn = "ViewOwn";
            public const string Create = "Create";
            public const string Edit = "Edit";
            public const string Delete = "Delete";
            public const string Recall = "Recall";
            public const string Unlock = "Unlock";
            public const string ViewBasic = "ViewBasic";
            public const string Copy = "Copy";
            public const string Split = "Split";
            public const string Merge = "Merge";
            public const string CommitSplit = "CommitSplit";
            public const string Search = "Search";
            public const string Run = "Run";
            public const string Preview = "Preview";
            public const string CancelSplit = "CancelSplit";
            public const string FailSplit = "FailSplit";
            public const string PrepareSplit = "PrepareSplit";
            public const string ViewSplitStatus = "ViewSplitStatus";
            public const string Process = "Process";

            /// <summary>
            /// Reached as SecurityConstants.Actions.Legacy, which is a separate class from
            /// SecurityConstants.Resources.Legacy further down.
            /// </summary>
            public class Legacy
            {
                public const string Authenticate = "Authenticate";
                public const string Administer = "Administer";
                public const string AdministerCompany = "AdministerCompany";
                /// <summary>
                /// The value is "LegacyView", not "View", so this action never compares equal to
                /// Actions.View.
                /// </summary>
                public const string View = "LegacyView";
            }
        }

        /// <summary>
        /// No two resource values in this class and its nested classes are equal, so a resource
        /// string identifies exactly one constant.
        /// </summary>
        public static class Resources
        {
            public const string Users = "Users";
            public const string UserRelationsips = "UserRelationships";
            public const string Authors = "Authors";
            public const string Claims = "Claims";

            public const string Company = "Company";
            public const string CompanySettings = "CompanySettings";
            public const string Office = "Office";
            public const string Reports = "Reports";
            public const string Tasks = "Tasks";
            public const string TaskSessions = "TaskSessions";
            public const string Files = "Files";
            public const string FileMetadata = "FileMetadata";
            public const string Forms = "Forms";
            public const string FormTemplates = "FormTemplates";
            public const string LicenceCheck = "LicenceCheck";
            public const string DataValues = "DataValues";
            public const string Links = "Links";
            public const string Workflows = "Workflows";
            public const string AudioSettings = "AudioSettings";
            public const string WorkTypes = "WorkTypes";
            public const string ServiceSettings = "ServiceSettings";
            public const string UserActivity = "UserActivity";
            public const string SplitVoiceTask = "SplitVoiceTask";
            public const string Deadline = "Deadline";
            public const string Session = "Session";
            public const string Permissions = "Permissions";
            public const string ServiceProvider = "ServiceProvider";
            public const string Synchronisations = "Synchronisations";
            public const string Security = "Security";
            public const string Priorities = "Priorities";
            public const string Rights = "Rights";
            public const string InboxMappings = "InboxMappings";
            public const string HistoricTasks = "HistoricTasks";
            public const string HistoricUsers = "HistoricUsers";
            /// <summary>
            /// This field maps to the long form "HistoricDepartments", while HistoricUserDepts
            /// keeps the short form. Comparisons see the value, not the field name.
            /// </summary>
            public const string HistoricDepts = "HistoricDepartments";
            public const string HistoricUserDepts = "HistoricUserDepts";
            public const string HistoricOffices = "HistoricOffices";
            public const string Departments = "Departments";
            public const string Shifts = "Shifts";
            public const string ShiftHours = "ShiftHours";
            public const string ServiceNotifications = "ServiceNotitifications";
            public const string Password = "Password";
            public const string LegacyFederated = "LegacyFederated";
            public const string ActivityClasses = "ActivityClasses";
            public const string ServiceStatus = "ServiceStatus";
            public const string Integrations = "Integrations";
            public const string Groups = "Groups";
            public const string ServiceAttributes = "ServiceAttributes";
            public const string Licence = "Licence";
            public const string Folders = "Folders";
            public const string DataFields = "DataFields";

            /// <summary>
            /// Fake resources used to generate audit permissions.
            /// These should only be configured on legacy roles so that users created in the new universe do not have access to the audit features. 
            /// </summary>
            public static class Audit
            {
                public const string Priorities = "AuditPriorities";
                public const string Tasks = "AuditTasks";
                public const string Workflows = "AuditWorkflows";
                public const string WorkflowSteps = "AuditWorkflowSteps";
                public const string WorkflowStepTypes = "AuditWorkflowStepTypes";
                public const string WorkflowStepProperties = "AuditWorkflowStepProperties";
                public const string WorkflowStepStates = "AuditWorkflowStepStates";
                public const string WorkflowStateTypes = "AuditWorkflowStateTypes";
                public const string ActivityClasses = "AuditActivityClasses";
                public const string Departments = "AuditDepartments";
                public const string Users = "AuditUsers";
                public const string UserDepartments = "AuditUserDepartments";
                public const string WorkTypes = "AuditWorkTypes";
                public const string TaskAttributes = "AuditTaskAttributes";
                public const string TaskDeadlineStates = "AuditTaskDeadlineStates";
                /// <summary>
                /// Unlike its siblings this value has no "Audit" prefix, so the bare string
                /// "Timestamp" names it.
                /// </summary>
                public const string Timestamp = "Timestamp";
                public const string Groups = "AuditGroups";
                public const string GroupHierarchy = "AuditGroupHierarchy";
                public const string Views = "AuditViews";
                public const string Permissions = "AuditPermissions";
                public const string Folders = "AuditFolders";
                public const string LanguagesText = "AuditLanguagesText";
                public const string Activities = "AuditActivities";
                public const string Shifts = "AuditShifts";
                public const string ShiftHours = "AuditShiftHours";
                public const string UserWorkHours = "AuditUserWorkHours";
                public const string Forms = "AuditForms";
            }

            /// <summary>
            /// Fake resources used to generate legacy permissions
            /// These should only be configured on legacy roles so that users created in the new universe do not have access to the legacy service features.
            /// </summary>
            public static class Legacy
            {
                /// <summary>
                /// These values are plain names without a prefix, kept apart from the Resources
                /// strings only by spelling.
                /// </summary>
                public const string Dispatcher = "Dispatcher";
                public const string SecurityToken = "SecurityToken";
                public const string ActivationLinks = "ActivationLinks";

            }

            /// <summary>
            /// Most values start with "TimeCapture". ActivityConflicts, UserDepartments, Offices,
            /// UserWorkHours, UserSettings and JobSchedule are plain, so "Offices" differs from
            /// Resources.Office and "UserWorkHours" from Audit.UserWorkHours only by spelling or
            /// prefix.
            /// </summary>
            public static class TimeCapture
            {
                public const string Activities = "TimeCaptureActivities";
                public const string ActivityClasses = "TimeCaptureActivityClasses";
                public const string Departments = "TimeCaptureDepartments";
                public const string Users = "TimeCaptureUsers";
                public const string Tasks = "TimeCaptureTasks";
                public const string Permissions = "TimeCapturePermissions";
                public const string Synchronisations = "TimeCaptureSynchronisations";
                public const string ActivityConflicts = "ActivityConflicts";
                public const string UserDepartments = "UserDepartments";
                public const string Offices = "Offices";
                public const string UserWorkHours = "UserWorkHours";
                public const string UserSettings = "UserSettings";
                public const string Shifts = "TimeCaptureShifts";
                public const string ShiftHours = "TimeCaptureShiftHours";
                public const string JobSchedule = "JobSchedule";

                /// <summary>
                /// Only Departments here carries the long combined prefix, while the other two
                /// values are plain names.
                /// </summary>
                public static class UtilisationReporting
                {
                    public const string Departments = "TimeCaptureUtilisationReportingDepartments";
                    public const string DepartmentUtilisation = "DepartmentUtilisation";
                    public const string UserUtilisation = "UserUtilisation";
                }
            }
        }
    }
}
