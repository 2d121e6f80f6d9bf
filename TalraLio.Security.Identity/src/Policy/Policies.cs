/*
 * Declares named authorization policies as shared static PolicyModel values, each pairing a policy
 * name with the Right, Role or other claims it is built from. Most names come from nameof of the
 * field, so renaming the field renames the policy, but four pass a literal string that differs
 * from the field name. Policies take one of three shapes: a name with a params list of claims, a
 * name with no claims, or a name with two claim lists whose second list holds only the
 * ServiceAccount role claim. Some go through PolicyModel2 or PolicyModel3 instead of PolicyModel,
 * and how any policy is enforced lives in those types.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using TalraLio.Core.Claims;
using IdentityModel;
using TalraLioRoles = TalraLio.Core.Claims.TalraLioClaimValues.Roles;

namespace TalraLio.Security.Identity.Policy
{
    /// <summary>
    /// Only static fields, so policies are reached as Policies.Name without an instance, and each
    /// field is built once when the type is first used.
    /// </summary>
    public class Policies
    {
        /// <summary>
        /// Service-account form of CreateVoiceTaskPolicy: its first three rights, without
        /// ImportVoiceTask, go in the first list and the ServiceAccount role in the second, built
        /// through PolicyModel2.
        /// </summary>
        public static readonly PolicyModel ServiceAccountActorCreateVoiceTaskPolicy =
            new PolicyModel2(nameof(ServiceAccountActorCreateVoiceTaskPolicy),
                new[]
                {
                    new Claim(TalraLioClaimType.Right, TalraLioClaimValues.Rights.CreateVoiceTask),
                    new Claim(TalraLioClaimType.Right, TalraLioClaimValues.Rights.ImportVoiceTaskOnBehalfOf),
                    new Claim(TalraLioClaimType.Right, TalraLioClaimValues.Rights.ImportVoiceTaskOnBehalfOfAnyUser)
                }.ToList(),
                new[] {new Claim(TalraLioClaimType.Role, TalraLioRoles.ServiceAccount)}.ToList());
        
         /// <summary>
         /// Carries exactly the three rights of CreateNowTaskPolicy plus the ServiceAccount role
         /// list, so a right added to one of the two has to be added to the other by hand.
         /// </summary>
         public static readonly PolicyModel ServiceAccountActorCreateNowTaskPolicy =
            new PolicyModel2(nameof(ServiceAccountActorCreateNowTaskPolicy),
                new[]
                {
                    new Claim(TalraLioClaimType.Right, TalraLioClaimValues.Rights.CreateNowTask),
                    new Claim(TalraLioClaimType.Right, TalraLioClaimValues.Rights.CreateNowTaskOnBehalfOf),
                    new Claim(TalraLioClaimType.Right, TalraLioClaimValues.Rights.CreateNowTaskOnBehalfOfAllUsers)
                }.ToList(),
                new[] {new Claim(TalraLioClaimType.Role, TalraLioRoles.ServiceAccount)}.ToList());

        /// <summary>
        /// Same two-list shape as the two policies above but built through plain PolicyModel; its
        /// single right matches AttachFilePolicy.
        /// </summary>
        public static readonly PolicyModel ServiceAccountActorAttachFilePolicy =
            new PolicyModel(nameof(ServiceAccountActorAttachFilePolicy),
                new[]
                {
                    new Claim(TalraLioClaimType.Right, TalraLioClaimValues.Rights.AttachFile),
                }.ToList(),
                new[] {new Claim(TalraLioClaimType.Role, TalraLioRoles.ServiceAccount)}.ToList());

        /// <summary>
        /// The first list is empty, so the ServiceAccount role list is the only claim this policy
        /// carries; TalraLioUserPolicy, by contrast, has no claims at all.
        /// </summary>
        public static readonly PolicyModel ServiceAccountActorTalraLioUserPolicy =
            new PolicyModel(nameof(ServiceAccountActorTalraLioUserPolicy),
                new List<Claim>(),
                new[] {new Claim(TalraLioClaimType.Role, TalraLioRoles.ServiceAccount)}.ToList());
        
        /// <summary>
        /// Four voice rights passed as params through PolicyModel2; ImportVoiceTask appears here
        /// but not in the service-account variant.
        /// </summary>
        public static readonly PolicyModel CreateVoiceTaskPolicy = new PolicyModel2(nameof(CreateVoiceTaskPolicy),
            new Claim(TalraLioClaimType.Right, TalraLioClaimValues.Rights.CreateVoiceTask),
            new Claim(TalraLioClaimType.Right, TalraLioClaimValues.Rights.ImportVoiceTaskOnBehalfOf),
            new Claim(TalraLioClaimType.Right, TalraLioClaimValues.Rights.ImportVoiceTaskOnBehalfOfAnyUser),
            new Claim(TalraLioClaimType.Right, TalraLioClaimValues.Rights.ImportVoiceTask));

        /// <summary>
        /// Same three rights as ServiceAccountActorCreateNowTaskPolicy, here with no role claim.
        /// </summary>
        public static readonly PolicyModel CreateNowTaskPolicy = new PolicyModel2(nameof(CreateNowTaskPolicy),
            new Claim(TalraLioClaimType.Right, TalraLioClaimValues.Rights.CreateNowTask),
            new Claim(TalraLioClaimType.Right, TalraLioClaimValues.Rights.CreateNowTaskOnBehalfOf),
            new Claim(TalraLioClaimType.Right, TalraLioClaimValues.Rights.CreateNowTaskOnBehalfOfAllUsers));

        public static readonly PolicyModel RecallTaskPolicy =
            new PolicyModel(nameof(RecallTaskPolicy), new Claim(TalraLioClaimType.Right, TalraLioClaimValues.Rights.RecallTask));

        /// <summary>
        /// Named for tasks but built on the UnlockFile right; UnlockFormPolicy uses the separate
        /// UnlockForm right.
        /// </summary>
        public static readonly PolicyModel UnlockTaskPolicy =
            new PolicyModel(nameof(UnlockTaskPolicy), new Claim(TalraLioClaimType.Right, TalraLioClaimValues.Rights.UnlockFile));

        public static readonly PolicyModel CopyTasksPolicy =
            new PolicyModel(nameof(CopyTasksPolicy), new Claim(TalraLioClaimType.Right, TalraLioClaimValues.Rights.CopyTasks));

        /// <summary>
        /// The name speaks of opening tasks, while the claim it carries is the EditOtherUsersTasks
        /// right.
        /// </summary>
        public static readonly PolicyModel OpenOtherUsersTasksPolicy =
            new PolicyModel(nameof(OpenOtherUsersTasksPolicy),
                new Claim(TalraLioClaimType.Right, TalraLioClaimValues.Rights.EditOtherUsersTasks));

        public static readonly PolicyModel SplitTaskPolicy =
            new PolicyModel(nameof(SplitTaskPolicy), new Claim(TalraLioClaimType.Right, TalraLioClaimValues.Rights.SplitTask));

        /// <summary>
        /// Built from a name alone with no claims; what an empty claim set demands is decided
        /// inside PolicyModel.
        /// </summary>
        public static readonly PolicyModel MergeTaskPolicy =
            new PolicyModel(nameof(MergeTaskPolicy));

        public static readonly PolicyModel PreviewTaskPolicy =
            new PolicyModel(nameof(PreviewTaskPolicy), new Claim(TalraLioClaimType.Right, TalraLioClaimValues.Rights.PreviewTasks));

        /// <summary>
        /// Puts a Role claim and a Right claim in one params list, unlike the service-account
        /// policies above that keep the role in a separate list.
        /// </summary>
        public static readonly PolicyModel ServiceSplitTaskPolicy = new PolicyModel(nameof(ServiceSplitTaskPolicy),
            new Claim(TalraLioClaimType.Role, TalraLioRoles.ServiceAccount),
            new Claim(TalraLioClaimType.Right, TalraLioClaimValues.Rights.SplitTask));

        /// <summary>
        /// CreateFormPolicy, EditFormPolicy, DeleteFormPolicy and EditDataValuesPolicy all carry
        /// only the EnableFormDesigner right, so their claim sets stay identical until one of them
        /// is changed on its own.
        /// </summary>
        public static readonly PolicyModel CreateFormPolicy = new PolicyModel(nameof(CreateFormPolicy),
            new Claim(TalraLioClaimType.Right, TalraLioClaimValues.Rights.EnableFormDesigner));

        public static readonly PolicyModel EditFormPolicy = new PolicyModel(nameof(EditFormPolicy),
            new Claim(TalraLioClaimType.Right, TalraLioClaimValues.Rights.EnableFormDesigner));

        public static readonly PolicyModel DeleteFormPolicy = new PolicyModel(nameof(DeleteFormPolicy),
            new Claim(TalraLioClaimType.Right, TalraLioClaimValues.Rights.EnableFormDesigner));

        public static readonly PolicyModel UnlockFormPolicy = new PolicyModel(nameof(UnlockFormPolicy),
            new Claim(TalraLioClaimType.Right, TalraLioClaimValues.Rights.UnlockForm));

        /// <summary>
        /// The seven FormTemplate policies each pair EnableFormTemplates with one task-creation
        /// right: CreateNowTask, its OnBehalfOf and OnBehalfOfAllUsers forms, CreateVoiceTask, and
        /// the three voice import rights.
        /// </summary>
        public static readonly PolicyModel FormTemplatePolicyAuthor = new PolicyModel(nameof(FormTemplatePolicyAuthor),
            new Claim(TalraLioClaimType.Right, TalraLioClaimValues.Rights.EnableFormTemplates),
            new Claim(TalraLioClaimType.Right, TalraLioClaimValues.Rights.CreateNowTask));

        public static readonly PolicyModel FormTemplatePolicySecretaryOnBehalfOf =
            new PolicyModel(nameof(FormTemplatePolicySecretaryOnBehalfOf),
                new Claim(TalraLioClaimType.Right, TalraLioClaimValues.Rights.EnableFormTemplates),
                new Claim(TalraLioClaimType.Right, TalraLioClaimValues.Rights.CreateNowTaskOnBehalfOf));

        public static readonly PolicyModel FormTemplatePolicySecretaryOnBehalfOfAny =
            new PolicyModel(nameof(FormTemplatePolicySecretaryOnBehalfOfAny),
                new Claim(TalraLioClaimType.Right, TalraLioClaimValues.Rights.EnableFormTemplates),
                new Claim(TalraLioClaimType.Right, TalraLioClaimValues.Rights.CreateNowTaskOnBehalfOfAllUsers));

        public static readonly PolicyModel FormTemplatePolicyVoiceAuthor =
            new PolicyModel(nameof(FormTemplatePolicyVoiceAuthor),
                new Claim(TalraLioClaimType.Right, TalraLioClaimValues.Rights.EnableFormTemplates),
                new Claim(TalraLioClaimType.Right, TalraLioClaimValues.Rights.CreateVoiceTask));

        public static readonly PolicyModel FormTemplatePolicyVoiceSecretaryImportOnBehalfOf =
            new PolicyModel(nameof(FormTemplatePolicyVoiceSecretaryImportOnBehalfOf),
                new Claim(TalraLioClaimType.Right, TalraLioClaimValues.Rights.EnableFormTemplates),
                new Claim(TalraLioClaimType.Right, TalraLioClaimValues.Rights.ImportVoiceTaskOnBehalfOf));

        public static readonly PolicyModel FormTemplatePolicyVoiceSecretaryImportOnBehalfOfAny =
            new PolicyModel(nameof(FormTemplatePolicyVoiceSecretaryImportOnBehalfOfAny),
                new Claim(TalraLioClaimType.Right, TalraLioClaimValues.Rights.EnableFormTemplates),
                new Claim(TalraLioClaimType.Right, TalraLioClaimValues.Rights.ImportVoiceTaskOnBehalfOfAnyUser));

        public static readonly PolicyModel FormTemplatePolicyVoiceImport =
            new PolicyModel(nameof(FormTemplatePolicyVoiceImport),
                new Claim(TalraLioClaimType.Right, TalraLioClaimValues.Rights.EnableFormTemplates),
                new Claim(TalraLioClaimType.Right, TalraLioClaimValues.Rights.ImportVoiceTask));

        /// <summary>
        /// Same single right as ServiceAccountActorAttachFilePolicy, with no role list.
        /// </summary>
        public static readonly PolicyModel AttachFilePolicy = new PolicyModel(nameof(AttachFilePolicy),
            new Claim(TalraLioClaimType.Right, TalraLioClaimValues.Rights.AttachFile));

        /// <summary>
        /// Despite the data-values name, it carries the same EnableFormDesigner right as the form
        /// policies above.
        /// </summary>
        public static readonly PolicyModel EditDataValuesPolicy = new PolicyModel(nameof(EditDataValuesPolicy),
            new Claim(TalraLioClaimType.Right, TalraLioClaimValues.Rights.EnableFormDesigner));

        /// <summary>
        /// The four activity policies map to Portal timesheet rights: edit own, edit other users',
        /// view own and view other users' timesheets.
        /// </summary>
        public static readonly PolicyModel EditOwnActivitiesPolicy =
            new PolicyModel(nameof(EditOwnActivitiesPolicy), new Claim(TalraLioClaimType.Right,
                TalraLioClaimValues.Rights.Portal.EditOwnTimeSheet));

        public static readonly PolicyModel EditOtherActivitiesPolicy =
            new PolicyModel(nameof(EditOtherActivitiesPolicy), new Claim(TalraLioClaimType.Right,
                TalraLioClaimValues.Rights.Portal.EditOtherUserTimeSheet));

        public static readonly PolicyModel ViewOwnActivitiesPolicy =
            new PolicyModel(nameof(ViewOwnActivitiesPolicy), new Claim(TalraLioClaimType.Right,
                TalraLioClaimValues.Rights.Portal.ViewOwnTimesheet));

        public static readonly PolicyModel ViewOtherActivitiesPolicy =
            new PolicyModel(nameof(ViewOtherActivitiesPolicy), new Claim(TalraLioClaimType.Right,
                TalraLioClaimValues.Rights.Portal.ViewOtherUserTimeSheets));

        /// <summary>
        /// Registered as ViewStartAndEndTimesPolicy while the field lacks the Policy suffix, so a
        /// lookup by name must use the literal rather than nameof of the field.
        /// </summary>
        public static readonly PolicyModel ViewStartAndEndTimes =
            new PolicyModel("ViewStartAndEndTimesPolicy", new Claim(TalraLioClaimType.Right,
                TalraLioClaimValues.Rights.Portal.ViewStartAndEndTimes));
        
        /// <summary>
        /// The literal name again adds a Policy suffix that the field name does not have.
        /// </summary>
        public static readonly PolicyModel EditOwnStartAndEndTimes =
            new PolicyModel("EditOwnStartAndEndTimesPolicy", new Claim(TalraLioClaimType.Right,
                TalraLioClaimValues.Rights.Portal.EditOwnStartAndEndTimes));
        
        /// <summary>
        /// Same literal naming pattern as the two start-and-end-time policies above.
        /// </summary>
        public static readonly PolicyModel EditOtherUsersStartAndEndTimes =
            new PolicyModel("EditOtherUsersStartAndEndTimesPolicy", new Claim(TalraLioClaimType.Right,
                TalraLioClaimValues.Rights.Portal.EditOtherUsersStartAndEndTimes));

        /// <summary>
        /// The search policy rests on the Portal SearchByTaskId right.
        /// </summary>
        public static readonly PolicyModel SearchTasksPolicy =
            new PolicyModel(nameof(SearchTasksPolicy), new Claim(TalraLioClaimType.Right,
                TalraLioClaimValues.Rights.Portal.SearchByTaskId));

        /// <summary>
        /// ViewDepartmentUtilisationPolicy, ViewUserUtilisationPolicy and
        /// UtilisationReportingPolicy all share the one EnableUtilisationReporting right.
        /// </summary>
        public static readonly PolicyModel ViewDepartmentUtilisationPolicy =
            new PolicyModel(nameof(ViewDepartmentUtilisationPolicy), new Claim(TalraLioClaimType.Right,
                TalraLioClaimValues.Rights.Portal.EnableUtilisationReporting));

        public static readonly PolicyModel ViewUserUtilisationPolicy =
            new PolicyModel(nameof(ViewUserUtilisationPolicy), new Claim(TalraLioClaimType.Right,
                TalraLioClaimValues.Rights.Portal.EnableUtilisationReporting));

        /// <summary>
        /// Registered under the literal ViewUtilisationReportingPolicy, which differs from the
        /// field name UtilisationReportingPolicy.
        /// </summary>
        public static readonly PolicyModel UtilisationReportingPolicy =
            new PolicyModel("ViewUtilisationReportingPolicy", new Claim(TalraLioClaimType.Right,
                TalraLioClaimValues.Rights.Portal.EnableUtilisationReporting));

        /// <summary>
        /// Built from the SystemAdmin Role claim rather than a Right claim.
        /// </summary>
        public static readonly PolicyModel SystemAdminPolicy =
            new PolicyModel(nameof(SystemAdminPolicy), new Claim(TalraLioClaimType.Role, TalraLioRoles.SystemAdmin));

        /// <summary>
        /// Adds a TenantId claim with an empty string value next to the CompanyAdmin role; how that
        /// value is compared is up to PolicyModel.
        /// </summary>
        public static readonly PolicyModel CompanyAdminPolicy =
            new PolicyModel(nameof(CompanyAdminPolicy), new Claim(TalraLioClaimType.Role, TalraLioRoles.CompanyAdmin), new Claim(TalraLioClaimType.TenantId, string.Empty));

        public static readonly PolicyModel WorkAdminPolicy =
            new PolicyModel(nameof(WorkAdminPolicy), new Claim(TalraLioClaimType.Role, TalraLioRoles.WorkAdmin));

        /// <summary>
        /// No claims, like MergeTaskPolicy.
        /// </summary>
        public static readonly PolicyModel TalraLioUserPolicy = new PolicyModel(nameof(TalraLioUserPolicy));
        /// <summary>
        /// A single ServiceAccount role claim passed as params rather than as a separate role list.
        /// </summary>
        public static readonly PolicyModel ServiceAccountPolicy = new PolicyModel(nameof(ServiceAccountPolicy),
            new Claim(TalraLioClaimType.Role, TalraLioRoles.ServiceAccount));

        /// <summary>
        /// Carries the IdentityServer role twice, under ClaimTypes.Role from System.Security.Claims
        /// and under IdentityModel's JwtClaimTypes.Role, so both spellings of the role claim type
        /// are covered.
        /// </summary>
        public static readonly PolicyModel IdentityServerPolicy = new PolicyModel2(nameof(IdentityServerPolicy),
            new Claim(ClaimTypes.Role, TalraLioRoles.IdentityServer),
            new Claim(JwtClaimTypes.Role, TalraLioRoles.IdentityServer));

        /// <summary>
        /// Two-list shape through PolicyModel, with QueryUserRights as the only right and the
        /// ServiceAccount role as the second list.
        /// </summary>
        public static readonly PolicyModel QueryUserRightsPolicy = new PolicyModel(nameof(QueryUserRightsPolicy),
            new[]
            {
                new Claim(TalraLioClaimType.Right, TalraLioClaimValues.Rights.QueryUserRights)
            }.ToList(),
            new[] {new Claim(TalraLioClaimType.Role, TalraLioRoles.ServiceAccount)}.ToList());

        public static readonly PolicyModel CreateExternalUsersPolicy = new PolicyModel(nameof(CreateExternalUsersPolicy),
            new Claim(TalraLioClaimType.Right, TalraLioClaimValues.Rights.CreateExternalUsers));

        /// <summary>
        /// Built through PolicyModel3 from an IsPasswordExpired claim with an empty string value,
        /// not from a Right or Role claim.
        /// </summary>
        public static readonly PolicyModel UpdatePasswordPolicy = new PolicyModel3(nameof(UpdatePasswordPolicy),
            new Claim(TalraLioClaimType.IsPasswordExpired, string.Empty));
        
        /// <summary>
        /// Creating service accounts has its own right, separate from CreateExternalUsers above.
        /// </summary>
        public static readonly PolicyModel CreateServiceUsersPolicy = new PolicyModel(nameof(CreateServiceUsersPolicy),
            new Claim(TalraLioClaimType.Right, TalraLioClaimValues.Rights.CreateServiceAccounts));

        public static readonly PolicyModel WorksForManagementPolicy = new PolicyModel(nameof(WorksForManagementPolicy),
            new Claim(TalraLioClaimType.Right, TalraLioClaimValues.Rights.WorksForManagement));
    }
}
