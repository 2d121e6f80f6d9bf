using TalraLio.NetCommon;

namespace TalraLio.Core.Claims;

/// <summary>
/// Values compared against claims of the types in TalraLioClaimTypes. Comparisons use string
/// equality, so case and spacing must match exactly. In GetUserRole, Author maps to FeeEarner and
/// Assistant maps to Secretary. ServiceAccount and IdentityServer map to no UserRole flag.
/// </summary>
public class TalraLioClaimValues
{
    /// <summary>
    /// These contain spaces and capitals and are compared verbatim.
    /// </summary>
    public class AuthenticationMethod
    {
        /// <summary>
        /// For legacy purposes we identify all AD based authentication in this way - mainly encountered through 
        /// Outlook connection (which just sends along group membership as proof of authentication). 
        /// </summary>
        public const string ActiveDirectory = "Active Directory";

        /// <summary>
        /// This is the claimed type for Username Password authentication.
        /// </summary>
        public const string UsernamePassword = "Username Password";

        public const string Certificate = "Certificate";

        public const string IdentityServer = "Identity Server";
    }

    /// <summary>
    /// Talralio Specific User Rights. This is distinct from Machine or Process Claims and only really identifies what features the user has access to in
    /// the system - these are the rights that the user has selected and/or has been given 
    /// in terms of what they can do within the Thinare system. 
    /// </summary>
    public class Rights
    {
        /// <summary>
        /// These are static readonly rather than const because each value is computed once, at type
        /// initialisation, from a PelriRo GUID. Guid.ToString() gives the lowercase hyphenated "D"
        /// form, so a right claim must carry that exact form to match. Because they are not const,
        /// they cannot be used as case labels or attribute arguments.
        /// </summary>
        public static readonly string CreateVoiceTask = PelriRo.UserRights.FileNew.ToString();
        public static readonly string ImportVoiceTaskOnBehalfOf = PelriRo.UserRights.SubmitOnBehalfOf.ToString();
        public static readonly string ImportVoiceTaskOnBehalfOfAnyUser = PelriRo.UserRights.ImportVoiceTasksOnBehalfOfAnyUser.ToString();
        public static readonly string ImportVoiceTask = PelriRo.UserRights.FileImport.ToString();
        public static readonly string CreateNowTask = PelriRo.UserRights.CreateNowTask.ToString();
        public static readonly string CreateNowTaskOnBehalfOf = PelriRo.UserRights.CreateTaskOnBehalfOf.ToString();
        public static readonly string CreateNowTaskOnBehalfOfAllUsers = PelriRo.UserRights.CreateNowTaskOnBehalfOfAllUsers.ToString();
        public static readonly string EditOtherUsersTasks = PelriRo.UserRights.EditOtherUsersTasks.ToString();
        public static readonly string RecallTask = PelriRo.UserRights.RecallItem.ToString();
        public static readonly string UnlockFile = PelriRo.UserRights.FileUnlock.ToString();
        public static readonly string AttachFile = PelriRo.UserRights.AttachFiles.ToString();
        public static readonly string EnableFormDesigner = PelriRo.UserRights.EnableFormDesigner.ToString();
        public static readonly string EnableFormTemplates = PelriRo.UserRights.EnableFormTemplate.ToString();
        public static readonly string UnlockForm = PelriRo.UserRights.UnlockForm.ToString();
        /// <summary>
        /// A public name need not match the PelriRo member it reads: CopyTasks comes from
        /// DragDropSecs and MergeTask from MergeEmailReplies. Only the GUID reaches the claim.
        /// Renaming a member here changes no claim, but pointing it at a different PelriRo member
        /// does.
        /// </summary>
        public static readonly string CopyTasks = PelriRo.UserRights.DragDropSecs.ToString();
        public static readonly string WorksForManagement = PelriRo.UserRights.EnableWorksForManagement.ToString();
        public static readonly string SplitTask = PelriRo.UserRights.EnableSplitTask.ToString();
        public static readonly string CreateServiceAccounts = PelriRo.UserRights.CreateServiceAccounts.ToString();
        public static readonly string CrossCompanyAccess = PelriRo.UserRights.CrossCompanyAccess.ToString();
        public static readonly string QueryUserRights = PelriRo.UserRights.QueryUserRights.ToString();
        public static readonly string CreateExternalUsers = PelriRo.UserRights.CreateExternalUsers.ToString();
        public static readonly string ViewArchivedTasks = PelriRo.UserRights.ViewArchivedTasks.ToString();
        public static readonly string PreviewTasks = PelriRo.UserRights.PreviewTask.ToString();
        public static readonly string MergeTask = PelriRo.UserRights.MergeEmailReplies.ToString();
        public static readonly string EnableDocumentCreation = PelriRo.UserRights.EnableDocumentCreation.ToString();
        public static readonly string EnableCortiAmbientScribe = PelriRo.UserRights.EnableCortiAmbientScribe.ToString();
            
        /// <summary>
        /// Portal rights use the same GUID string form, read from PelriRo.UserRights.Portal.
        /// </summary>
        public class Portal
        {
            public static readonly string EditOtherUserTimeSheet = PelriRo.UserRights.Portal.EditOthersTimesheet.ToString();
            public static readonly string EditOwnTimeSheet = PelriRo.UserRights.Portal.EditOwnTimesheet.ToString();
            public static readonly string ViewOwnTimesheet = PelriRo.UserRights.Portal.ViewOwnTimesheet.ToString();
            public static readonly string ViewOtherUserTimeSheets = PelriRo.UserRights.Portal.ViewOtherUserTimeSheets.ToString();
            public static readonly string ViewStartAndEndTimes = PelriRo.UserRights.Portal.ViewStartAndEndTimes.ToString();
            public static readonly string EditOwnStartAndEndTimes = PelriRo.UserRights.Portal.EditOwnStartAndEndTimes.ToString();
            public static readonly string EditOtherUsersStartAndEndTimes = PelriRo.UserRights.Portal.EditOtherUsersStartAndEndTimes.ToString();
            public static readonly string SearchByTaskId = PelriRo.UserRights.Portal.SearchByTaskId.ToString();
            public static readonly string EnableUtilisationReporting = PelriRo.UserRights.Portal.EnableUtilisationReporting.ToString();
        }
    }

    /// <summary>
    /// Thinare User Roles. 
    /// These are the base roles and describe the security context for the user in Thinare. Roles may include:
    /// 
    /// CompanyAdmin
    /// WorkAdmin
    /// SystemAdmin
    /// Author - i.e. a dictator of Works
    /// Assistant - i.e. a transcriber, may deal with supporting works being managed by other authors.
    /// etc. 
    /// </summary>
    public class Roles
    {
        /// <summary>
        /// A Thinare Company administrator. These guys deal with the admin of workers and queues
        /// within the system by and large.
        /// </summary>
        public const string CompanyAdmin = "CompanyAdmin";

        /// <summary>
        /// A Thinare Work Administrator. These guys deal with human authors
        /// and perform operations like editing and recalling work prior to transcription.
        /// </summary>
        public const string WorkAdmin = "WorkAdmin";

        /// <summary>
        /// A Thinare System administrator. Rarely used.
        /// </summary>
        public const string SystemAdmin = "SystemAdmin";

        /// <summary>
        /// A Thinare Author. Produces work for transcription and dictation. 
        /// </summary>
        public const string Author = "Author";

        /// <summary>
        /// A Thinare Assistant. Normally a transcriber but may deal with works being handed to them
        /// by other Authors.
        /// </summary>
        public const string Assistant = "Assistant";

        /// <summary>
        /// A 'User' account that is not associated with a real Person. This is used by machine processes.
        /// </summary>
        public const string ServiceAccount = "ServiceAccount";

        /// <summary>
        /// The identity server uses a service account for its own token generation and validation. 
        /// If it sees this service account it knows it is sending a message to itself:-)
        /// </summary>
        public const string IdentityServer = "IdentityServer";

        /// <summary>
        /// The user works with Thinare deals with the clinical aspects.
        /// This distinction from Author was an add-on customisation for a customer's workflow.
        /// </summary>
        public const string Clinician = "Clinician";

    }

    /// <summary>
    /// Features that may be licensed.
    /// </summary>
    public class LicensedFeature
    {
        /// <summary>
        /// Compared verbatim, like the role names.
        /// </summary>
        public const string Mobile = "Mobile";
    }
}
