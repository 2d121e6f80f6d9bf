/*
 * Builds an in-memory table that maps each resource-and-action pair to the policy models listed
 * for it. BuildPolicyModels creates one empty dictionary and passes it in turn to 41 private
 * helpers, each covering one resource area. Each helper calls the AddPolicy extension with a
 * resource, an action and an array of Policies members. The dictionary is the only shared state,
 * and the class keeps no static fields. Most resources come from the Resources class, but Tasks,
 * Authors, Files and Links are given as string literals.
 */
using System.Collections.Generic;
using TalraLio.Security.Identity.Configuration;

namespace TalraLio.Security.Identity.Policy
{
    /// <summary>
    /// Stateless, so concurrent callers of BuildPolicyModels never share a dictionary.
    /// </summary>
    public static class PolicyBuilder
    {
        /// <summary>
        /// Returns the dictionary typed as IDictionary, but it is the concrete Dictionary built
        /// below. A caller that changes it affects only its own copy, because each call builds a
        /// new one.
        /// </summary>
        public static IDictionary<ResourceAction, IReadOnlyCollection<PolicyModel>> BuildPolicyModels()
        {
            // Both helper signatures, Dictionary and IDictionary, accept this concrete instance,
            // so any helper can be called with it.
            var policyModels = new Dictionary<ResourceAction, IReadOnlyCollection<PolicyModel>>();

            // No helper reads what an earlier one added. The call order matters only to how
            // AddPolicy treats a pair that is added more than once.
            AddTaskPolicies(policyModels);
            AddUserPolicies(policyModels);
            AddUserRelationshipPolicies(policyModels);
            AddAuthorPolicies(policyModels);
            AddClaimPolicies(policyModels);
            AddReportsPolicies(policyModels);
            AddLicencePolicies(policyModels);
            AddFilePolicies(policyModels);
            AddFileMetadataPolicies(policyModels);
            AddFormsPolicies(policyModels);
            AddFormTemplatePolicies(policyModels);
            AddDataValuePolicies(policyModels);
            AddWorkflowPolicies(policyModels);
            AddAudioSettingPolicies(policyModels);
            AddCompanyPolicies(policyModels);
            AddOfficePolicies(policyModels);
            AddWorkTypePolicies(policyModels);
            AddServiceSettingsPolicies(policyModels);
            AddUseractivityPolicies(policyModels);
            AddDeadlinePolicies(policyModels);
            AddPermissionPolicies(policyModels);
            AddHistoricDataPolicies(policyModels);
            AddActivityClassesPolicies(policyModels);
            AddSessionPolicies(policyModels);
            AddSynchronisationPolicies(policyModels);
            AddPriorityPolicies(policyModels);
            AddSecurityPolicies(policyModels);
            AddDepartmentPolicies(policyModels);
            AddShiftPolicies(policyModels);
            AddShiftHourPolicies(policyModels);
            AddInboxMappingPolicies(policyModels);
            AddServiceNotificationsPolicies(policyModels);
            AddIdentityServerPolicies(policyModels);
            AddCompanySettingsPolicies(policyModels);
            // The two legacy helpers add further actions, Administer, AdministerCompany and
            // LegacyView, to resources that other helpers also fill, such as Users, Departments
            // and LegacyFederated.
            AddLegacyFederatedPolicies(policyModels);
            AddIntegrationPolicies(policyModels);
            AddServiceStatusPolicies(policyModels);
            AddAuditPolicies(policyModels);
            AddLegacySysAdminPolicies(policyModels);
            AddFolderPolicies(policyModels);
            // AddDataFieldsPolicies is the last helper, so the dictionary is returned with every
            // helper's entries in place.
            AddDataFieldsPolicies(policyModels);
            return policyModels;
        }

        /// <summary>
        /// ServiceStatus lists only ServiceAccountPolicy, for Create, Edit and Search. No View
        /// entry is added for this resource.
        /// </summary>
        private static void AddServiceStatusPolicies(Dictionary<ResourceAction, IReadOnlyCollection<PolicyModel>> policyModels)
        {
             policyModels.AddPolicy(Resources.ServiceStatus, Actions.Create, new[] { Policies.ServiceAccountPolicy });
             policyModels.AddPolicy(Resources.ServiceStatus, Actions.Edit, new[] { Policies.ServiceAccountPolicy });
             policyModels.AddPolicy(Resources.ServiceStatus, Actions.Search, new[] { Policies.ServiceAccountPolicy });
        }

        /// <summary>
        /// Inbox mappings can be read under TalraLioUserPolicy, but Create, Edit and Delete list
        /// only SystemAdminPolicy.
        /// </summary>
        private static void AddInboxMappingPolicies(Dictionary<ResourceAction, IReadOnlyCollection<PolicyModel>> policyModels)
        {
            policyModels.AddPolicy(Resources.InboxMappings, Actions.View, new[] { Policies.TalraLioUserPolicy });
            policyModels.AddPolicy(Resources.InboxMappings, Actions.Create, new[] { Policies.SystemAdminPolicy });
            policyModels.AddPolicy(Resources.InboxMappings, Actions.Edit, new[] { Policies.SystemAdminPolicy });
            policyModels.AddPolicy(Resources.InboxMappings, Actions.Delete, new[] { Policies.SystemAdminPolicy });
        }

        /// <summary>
        /// Priorities get a single View entry and no change actions.
        /// </summary>
        private static void AddPriorityPolicies(Dictionary<ResourceAction, IReadOnlyCollection<PolicyModel>> policyModels)
        {
            policyModels.AddPolicy(Resources.Priorities, Actions.View, new[] { Policies.TalraLioUserPolicy });
        }

        /// <summary>
        /// Departments can be created and edited under either SystemAdminPolicy or WorkAdminPolicy.
        /// No Delete is registered here. Administer for Departments is added in
        /// AddLegacySysAdminPolicies and lists only SystemAdminPolicy.
        /// </summary>
        private static void AddDepartmentPolicies(Dictionary<ResourceAction, IReadOnlyCollection<PolicyModel>> policyModels)
        {
            policyModels.AddPolicy(Resources.Departments, Actions.View, new[] { Policies.TalraLioUserPolicy });
            policyModels.AddPolicy(Resources.Departments, Actions.Create, new[] { Policies.SystemAdminPolicy, Policies.WorkAdminPolicy });
            policyModels.AddPolicy(Resources.Departments, Actions.Edit, new[] { Policies.SystemAdminPolicy, Policies.WorkAdminPolicy });
        }

        /// <summary>
        /// Registers Resources.Security, not a resource named after the helper, and lists only
        /// IdentityServerPolicy.
        /// </summary>
        private static void AddIdentityServerPolicies(Dictionary<ResourceAction, IReadOnlyCollection<PolicyModel>> policyModels)
        {
            policyModels.AddPolicy(Resources.Security, Actions.View, new[] { Policies.IdentityServerPolicy });
        }

        /// <summary>
        /// Synchronisations list only ServiceAccountPolicy, for Edit, Create and View.
        /// </summary>
        private static void AddSynchronisationPolicies(Dictionary<ResourceAction, IReadOnlyCollection<PolicyModel>> policyModels)
        {
            policyModels.AddPolicy(Resources.Synchronisations, Actions.Edit, new[] { Policies.ServiceAccountPolicy });
            policyModels.AddPolicy(Resources.Synchronisations, Actions.Create, new[] { Policies.ServiceAccountPolicy });
            policyModels.AddPolicy(Resources.Synchronisations, Actions.View, new[] { Policies.ServiceAccountPolicy });
        }

        /// <summary>
        /// Adds 16 task actions under the string resource "Tasks". Most actions list one dedicated
        /// policy, while View, Edit and Search share TalraLioUserPolicy.
        /// </summary>
        private static void AddTaskPolicies(IDictionary<ResourceAction, IReadOnlyCollection<PolicyModel>> policyModels)
        {
            // Create lists two policies, CreateVoiceTaskPolicy and CreateNowTaskPolicy.
            // CreateVoiceTaskPolicy also appears on Files Create.
            policyModels.AddPolicy("Tasks", Actions.Create, new[]
                {Policies.CreateVoiceTaskPolicy, Policies.CreateNowTaskPolicy});
            policyModels.AddPolicy("Tasks", Actions.View, new[] {Policies.TalraLioUserPolicy});
            policyModels.AddPolicy("Tasks", Actions.Edit, new[] {Policies.TalraLioUserPolicy});
            // Recall, Unlock, Copy and Split each list their own single policy.
            policyModels.AddPolicy("Tasks", Actions.Recall, new[] {Policies.RecallTaskPolicy});
            policyModels.AddPolicy("Tasks", Actions.Unlock, new[] {Policies.UnlockTaskPolicy});
            policyModels.AddPolicy("Tasks", Actions.Copy, new[] {Policies.CopyTasksPolicy});
            policyModels.AddPolicy("Tasks", Actions.Split, new[] {Policies.SplitTaskPolicy});
            // CommitSplit, CancelSplit, FailSplit, PrepareSplit and ViewSplitStatus all list
            // ServiceSplitTaskPolicy, while Split itself uses SplitTaskPolicy.
            policyModels.AddPolicy("Tasks", Actions.CommitSplit, new[] {Policies.ServiceSplitTaskPolicy});
            policyModels.AddPolicy("Tasks", Actions.CancelSplit, new[] { Policies.ServiceSplitTaskPolicy });
            policyModels.AddPolicy("Tasks", Actions.FailSplit, new[] { Policies.ServiceSplitTaskPolicy });
            policyModels.AddPolicy("Tasks", Actions.Search, new[] { Policies.TalraLioUserPolicy });
            // Process is the only task action that lists ServiceAccountPolicy.
            policyModels.AddPolicy("Tasks", Actions.Process, new[] { Policies.ServiceAccountPolicy });
            policyModels.AddPolicy("Tasks", Actions.Preview, new[] { Policies.PreviewTaskPolicy });
            policyModels.AddPolicy("Tasks", Actions.PrepareSplit, new[] { Policies.ServiceSplitTaskPolicy });
            policyModels.AddPolicy("Tasks", Actions.ViewSplitStatus, new[] { Policies.ServiceSplitTaskPolicy });
            // Merge lists only MergeTaskPolicy, and Preview above lists only PreviewTaskPolicy.
            policyModels.AddPolicy("Tasks", Actions.Merge, new[] { Policies.MergeTaskPolicy });
        }

        /// <summary>
        /// Each changing form action pairs its own policy with SystemAdminPolicy, for example
        /// Delete with DeleteFormPolicy, so two policies are listed for each. View lists only
        /// TalraLioUserPolicy.
        /// </summary>
        private static void AddFormsPolicies(IDictionary<ResourceAction, IReadOnlyCollection<PolicyModel>> policyModels)
        {
            policyModels.AddPolicy(Resources.Forms, Actions.Create, new[] {Policies.CreateFormPolicy, Policies.SystemAdminPolicy});
            policyModels.AddPolicy(Resources.Forms, Actions.Edit, new[] {Policies.EditFormPolicy, Policies.SystemAdminPolicy});
            policyModels.AddPolicy(Resources.Forms, Actions.Delete, new[] {Policies.DeleteFormPolicy, Policies.SystemAdminPolicy});
            policyModels.AddPolicy(Resources.Forms, Actions.Unlock, new[] {Policies.UnlockFormPolicy, Policies.SystemAdminPolicy});
            policyModels.AddPolicy(Resources.Forms, Actions.View, new[] {Policies.TalraLioUserPolicy});
        }

        /// <summary>
        /// Covers Users and also the separate Password resource.
        /// </summary>
        private static void AddUserPolicies(IDictionary<ResourceAction, IReadOnlyCollection<PolicyModel>> policyModels)
        {
            // Create lists four policies: company admin, system admin and the two user-creation
            // policies.
            policyModels.AddPolicy(Resources.Users, Actions.Create,
                new[]
                {
                    Policies.CompanyAdminPolicy, Policies.SystemAdminPolicy, Policies.CreateServiceUsersPolicy,
                    Policies.CreateExternalUsersPolicy
                });
            // Delete lists only CompanyAdminPolicy and SystemAdminPolicy, a narrower set than
            // Create or Edit.
            policyModels.AddPolicy(Resources.Users, Actions.Delete, new[] {Policies.CompanyAdminPolicy, Policies.SystemAdminPolicy});

            // Edit lists five policies. It adds WorkAdminPolicy and ServiceAccountPolicy, which
            // Create does not list, and drops CreateExternalUsersPolicy.
            policyModels.AddPolicy(Resources.Users, Actions.Edit, new[]
            {
                Policies.CompanyAdminPolicy, Policies.WorkAdminPolicy, Policies.SystemAdminPolicy, Policies.CreateServiceUsersPolicy, 
                Policies.ServiceAccountPolicy
            });

            // View, ViewBasic and Authenticate all list TalraLioUserPolicy alone.
            policyModels.AddPolicy(Resources.Users, Actions.View, new[] { Policies.TalraLioUserPolicy });
            policyModels.AddPolicy(Resources.Users, Actions.ViewBasic, new[] { Policies.TalraLioUserPolicy });
            policyModels.AddPolicy(Resources.Users, Actions.Authenticate, new[] { Policies.TalraLioUserPolicy });
            policyModels.AddPolicy(Resources.Users, Actions.Unlock, new[] {Policies.WorkAdminPolicy, Policies.SystemAdminPolicy});
            // Password is its own resource, with only an Edit entry under UpdatePasswordPolicy.
            policyModels.AddPolicy(Resources.Password, Actions.Edit, new[] {Policies.UpdatePasswordPolicy});
        }

        /// <summary>
        /// ActivityClasses can be viewed under SystemAdminPolicy or ServiceAccountPolicy, but only
        /// SystemAdminPolicy is listed for Create, Edit and Delete.
        /// </summary>
        private static void AddActivityClassesPolicies(Dictionary<ResourceAction, IReadOnlyCollection<PolicyModel>> policyModels)
        {
            policyModels.AddPolicy(Resources.ActivityClasses, Actions.View, new[] { Policies.SystemAdminPolicy, Policies.ServiceAccountPolicy });
            policyModels.AddPolicy(Resources.ActivityClasses, Actions.Create, new[] { Policies.SystemAdminPolicy });
            policyModels.AddPolicy(Resources.ActivityClasses, Actions.Edit, new[] { Policies.SystemAdminPolicy });
            policyModels.AddPolicy(Resources.ActivityClasses, Actions.Delete, new[] { Policies.SystemAdminPolicy });
        }

        /// <summary>
        /// Five historic resources get only a View action, each listing SystemAdminPolicy and
        /// ServiceAccountPolicy.
        /// </summary>
        private static void AddHistoricDataPolicies(Dictionary<ResourceAction, IReadOnlyCollection<PolicyModel>> policyModels)
        {
            policyModels.AddPolicy(Resources.HistoricTasks, Actions.View, new[] { Policies.SystemAdminPolicy, Policies.ServiceAccountPolicy });
            policyModels.AddPolicy(Resources.HistoricUsers, Actions.View, new[] { Policies.SystemAdminPolicy, Policies.ServiceAccountPolicy });
            policyModels.AddPolicy(Resources.HistoricDepartments, Actions.View, new[] { Policies.SystemAdminPolicy, Policies.ServiceAccountPolicy });
            policyModels.AddPolicy(Resources.HistoricUserDepts, Actions.View, new[] { Policies.SystemAdminPolicy, Policies.ServiceAccountPolicy });
            policyModels.AddPolicy(Resources.HistoricOffices, Actions.View, new[] { Policies.SystemAdminPolicy, Policies.ServiceAccountPolicy });
        }

        /// <summary>
        /// Permissions get only View, under the same two policies as the historic data.
        /// </summary>
        private static void AddPermissionPolicies(Dictionary<ResourceAction, IReadOnlyCollection<PolicyModel>> policyModels)
        {
            policyModels.AddPolicy(Resources.Permissions, Actions.View, new[] { Policies.SystemAdminPolicy, Policies.ServiceAccountPolicy });
        }

        /// <summary>
        /// Session lists Create only, under TalraLioUserPolicy.
        /// </summary>
        private static void AddSessionPolicies(Dictionary<ResourceAction, IReadOnlyCollection<PolicyModel>> policyModels)
        {
            policyModels.AddPolicy(Resources.Session, Actions.Create, new []{Policies.TalraLioUserPolicy});
        }

        /// <summary>
        /// UserRelationships get only Edit, with WorksForManagementPolicy and WorkAdminPolicy.
        /// </summary>
        private static void AddUserRelationshipPolicies(IDictionary<ResourceAction, IReadOnlyCollection<PolicyModel>> policyModels)
        {
            policyModels.AddPolicy(Resources.UserRelationships, Actions.Edit, new[] { Policies.WorksForManagementPolicy, Policies.WorkAdminPolicy });
        }

        /// <summary>
        /// Uses the string literal "Authors" as the resource, like the task and file helpers do.
        /// </summary>
        private static void AddAuthorPolicies(IDictionary<ResourceAction, IReadOnlyCollection<PolicyModel>> policyModels)
        {
            policyModels.AddPolicy("Authors", Actions.View, new[] {Policies.TalraLioUserPolicy});
        }

        /// <summary>
        /// Claims get only a View entry.
        /// </summary>
        private static void AddClaimPolicies(IDictionary<ResourceAction, IReadOnlyCollection<PolicyModel>> policyModels)
        {
            policyModels.AddPolicy(Resources.Claims, Actions.View, new[] { Policies.TalraLioUserPolicy });
        }

        /// <summary>
        /// Builds one array of seven form-template policies and reuses it.
        /// </summary>
        private static void AddFormTemplatePolicies(IDictionary<ResourceAction, IReadOnlyCollection<PolicyModel>> policyModels)
        {
            var formTemplatePolicies = new[]
            {
                Policies.FormTemplatePolicyAuthor, Policies.FormTemplatePolicySecretaryOnBehalfOf,
                Policies.FormTemplatePolicySecretaryOnBehalfOfAny, Policies.FormTemplatePolicyVoiceAuthor,
                Policies.FormTemplatePolicyVoiceImport, Policies.FormTemplatePolicyVoiceSecretaryImportOnBehalfOf,
                Policies.FormTemplatePolicyVoiceSecretaryImportOnBehalfOfAny
            };
            // The same array instance is passed for Create, Edit, Delete and View, so all four
            // actions list the identical seven policies.
            policyModels.AddPolicy(Resources.FormTemplates, Actions.Create, formTemplatePolicies);
            policyModels.AddPolicy(Resources.FormTemplates, Actions.Edit, formTemplatePolicies);
            policyModels.AddPolicy(Resources.FormTemplates, Actions.Delete, formTemplatePolicies);
            policyModels.AddPolicy(Resources.FormTemplates, Actions.View, formTemplatePolicies);
        }

        /// <summary>
        /// Editing data values lists EditDataValuesPolicy or SystemAdminPolicy, while View lists
        /// TalraLioUserPolicy.
        /// </summary>
        private static void AddDataValuePolicies(IDictionary<ResourceAction, IReadOnlyCollection<PolicyModel>> policyModels)
        {
            policyModels.AddPolicy(Resources.DataValues, Actions.Edit, new[] {Policies.EditDataValuesPolicy, Policies.SystemAdminPolicy});
            policyModels.AddPolicy(Resources.DataValues, Actions.View, new[] {Policies.TalraLioUserPolicy});
        }

        /// <summary>
        /// DataFields get only View. This helper is the last one BuildPolicyModels calls.
        /// </summary>
        private static void AddDataFieldsPolicies(Dictionary<ResourceAction, IReadOnlyCollection<PolicyModel>> policyModels)
        {
            policyModels.AddPolicy(Resources.DataFields, Actions.View, new[] { Policies.TalraLioUserPolicy });
        }

        /// <summary>
        /// Reports list only WorkAdminPolicy. SystemAdminPolicy is not listed here.
        /// </summary>
        private static void AddReportsPolicies(IDictionary<ResourceAction, IReadOnlyCollection<PolicyModel>> policyModels)
        {
            policyModels.AddPolicy(Resources.Reports, Actions.View, new[] {Policies.WorkAdminPolicy});
        }

        /// <summary>
        /// LicenceCheck is a separate resource from Resources.Licence, whose LegacyView entry is
        /// added in AddLegacySysAdminPolicies.
        /// </summary>
        private static void AddLicencePolicies(IDictionary<ResourceAction, IReadOnlyCollection<PolicyModel>> policyModels)
        {
            policyModels.AddPolicy(Resources.LicenceCheck, Actions.View, new[] {Policies.TalraLioUserPolicy});
        }

        /// <summary>
        /// Files and Links are string-literal resources.
        /// </summary>
        private static void AddFilePolicies(IDictionary<ResourceAction, IReadOnlyCollection<PolicyModel>> policyModels)
        {
            // Creating files lists three policies, CreateVoiceTaskPolicy, AttachFilePolicy and
            // SplitTaskPolicy. These are the same members that appear on Tasks Create and Tasks
            // Split.
            policyModels.AddPolicy("Files", Actions.Create, new[] {Policies.CreateVoiceTaskPolicy, Policies.AttachFilePolicy,Policies.SplitTaskPolicy});
            // Links get only Create, and Files Delete lists only AttachFilePolicy.
            policyModels.AddPolicy("Links", Actions.Create, new[] { Policies.AttachFilePolicy });
            policyModels.AddPolicy("Files", Actions.Delete, new[] { Policies.AttachFilePolicy });
            policyModels.AddPolicy("Files", Actions.View, new[] {Policies.TalraLioUserPolicy});
        }
        /// <summary>
        /// FileMetadata uses ServiceAccountActor-prefixed policies, which are separate Policies
        /// members from those listed on Files.
        /// </summary>
        private static void AddFileMetadataPolicies(IDictionary<ResourceAction, IReadOnlyCollection<PolicyModel>> policyModels)
        {
            // Create lists three of these policies and View lists one.
            policyModels.AddPolicy(Resources.FileMetadata, Actions.Create, new[] {Policies.ServiceAccountActorCreateVoiceTaskPolicy, Policies.ServiceAccountActorCreateNowTaskPolicy, Policies.ServiceAccountActorAttachFilePolicy});
            policyModels.AddPolicy(Resources.FileMetadata, Actions.View, new[] { Policies.ServiceAccountActorTalraLioUserPolicy });
        }
        /// <summary>
        /// Workflows get only View, under TalraLioUserPolicy.
        /// </summary>
        private static void AddWorkflowPolicies(IDictionary<ResourceAction, IReadOnlyCollection<PolicyModel>> policyModels)
        {
            policyModels.AddPolicy(Resources.Workflows, Actions.View, new[] { Policies.TalraLioUserPolicy });
        }
        /// <summary>
        /// AudioSettings get only View, under TalraLioUserPolicy.
        /// </summary>
        private static void AddAudioSettingPolicies(IDictionary<ResourceAction, IReadOnlyCollection<PolicyModel>> policyModels)
        {
            policyModels.AddPolicy(Resources.AudioSettings, Actions.View, new[] { Policies.TalraLioUserPolicy });
        }

        /// <summary>
        /// Company can be viewed under four policies. Administer and Edit list only
        /// SystemAdminPolicy.
        /// </summary>
        private static void AddCompanyPolicies(IDictionary<ResourceAction, IReadOnlyCollection<PolicyModel>> policyModels)
        {
            // ServiceAccountPolicy is listed for View but for neither Administer nor Edit.
            policyModels.AddPolicy(Resources.Company, Actions.View, new[] { Policies.CompanyAdminPolicy, Policies.SystemAdminPolicy, Policies.WorkAdminPolicy, Policies.ServiceAccountPolicy });
            policyModels.AddPolicy(Resources.Company, Actions.Administer, new[] { Policies.SystemAdminPolicy });
            policyModels.AddPolicy(Resources.Company, Actions.Edit, new[] { Policies.SystemAdminPolicy });
        }

        /// <summary>
        /// Groups, ServiceAttributes, Dispatcher, SecurityToken and ActivationLinks get entries
        /// only from this helper.
        /// </summary>
        private static void AddLegacySysAdminPolicies(Dictionary<ResourceAction, IReadOnlyCollection<PolicyModel>> policyModels)
        {
            //don't let work admins / service admins get at sys admin stuff.
            policyModels.AddPolicy(Resources.Users, Actions.Administer, new[] { Policies.SystemAdminPolicy });
            // AdministerCompany lists only CompanyAdminPolicy, while Administer on the same
            // resource lists only SystemAdminPolicy. The same split is used for Groups below.
            policyModels.AddPolicy(Resources.Users, Actions.AdministerCompany, new []{Policies.CompanyAdminPolicy});
            policyModels.AddPolicy(Resources.Departments, Actions.Administer, new []{Policies.SystemAdminPolicy});
            policyModels.AddPolicy(Resources.Groups, Actions.Administer, new []{Policies.SystemAdminPolicy});
            policyModels.AddPolicy(Resources.Groups, Actions.AdministerCompany, new []{Policies.CompanyAdminPolicy});
            
            policyModels.AddPolicy(Resources.ServiceAttributes, Actions.Administer, new[] { Policies.SystemAdminPolicy });
            // Licence has only a LegacyView action, limited to SystemAdminPolicy.
            policyModels.AddPolicy(Resources.Licence, Actions.LegacyView, new[] { Policies.SystemAdminPolicy});
            policyModels.AddPolicy(Resources.Dispatcher, Actions.Administer, new[] { Policies.SystemAdminPolicy});
            policyModels.AddPolicy(Resources.SecurityToken, Actions.Administer, new[] { Policies.SystemAdminPolicy});
            // ActivationLinks is the one Administer entry in this helper that also lists
            // ServiceAccountPolicy.
            policyModels.AddPolicy(Resources.ActivationLinks, Actions.Administer, new[] { Policies.SystemAdminPolicy, Policies.ServiceAccountPolicy});
        }

        /// <summary>
        /// CompanySettings can be viewed by system or work admins, but Create and Edit list only
        /// SystemAdminPolicy.
        /// </summary>
        private static void AddCompanySettingsPolicies(IDictionary<ResourceAction, IReadOnlyCollection<PolicyModel>> policyModels)
        {
            policyModels.AddPolicy(Resources.CompanySettings, Actions.View, new[] { Policies.SystemAdminPolicy, Policies.WorkAdminPolicy });
            policyModels.AddPolicy(Resources.CompanySettings, Actions.Create, new[] { Policies.SystemAdminPolicy });
            policyModels.AddPolicy(Resources.CompanySettings, Actions.Edit, new[] { Policies.SystemAdminPolicy });
        }

        /// <summary>
        /// Office Create, Edit and Delete list only SystemAdminPolicy, while View lists
        /// TalraLioUserPolicy.
        /// </summary>
        private static void AddOfficePolicies(IDictionary<ResourceAction, IReadOnlyCollection<PolicyModel>> policyModels)
        {
            
            policyModels.AddPolicy(Resources.Office, Actions.Create, new[] { Policies.SystemAdminPolicy });
            policyModels.AddPolicy(Resources.Office, Actions.Edit, new[] { Policies.SystemAdminPolicy});
            policyModels.AddPolicy(Resources.Office, Actions.Delete, new[] { Policies.SystemAdminPolicy});
            policyModels.AddPolicy(Resources.Office, Actions.View, new[] { Policies.TalraLioUserPolicy });       
        }

        /// <summary>
        /// WorkTypes register both ViewOwn and View, each under TalraLioUserPolicy.
        /// </summary>
        private static void AddWorkTypePolicies(IDictionary<ResourceAction, IReadOnlyCollection<PolicyModel>> policyModels)
        {
            policyModels.AddPolicy(Resources.WorkTypes, Actions.ViewOwn, new[] { Policies.TalraLioUserPolicy });
            policyModels.AddPolicy(Resources.WorkTypes, Actions.View, new[] { Policies.TalraLioUserPolicy });
        }

        /// <summary>
        /// ServiceSettings has two entries, View and Edit.
        /// </summary>
        private static void AddServiceSettingsPolicies(IDictionary<ResourceAction, IReadOnlyCollection<PolicyModel>> policyModels)
        {
            policyModels.AddPolicy(Resources.ServiceSettings, Actions.View, new[] { Policies.TalraLioUserPolicy });
            // Edit on ServiceSettings lists only SystemAdminPolicy, while View is open to
            // TalraLioUserPolicy.
            policyModels.AddPolicy(Resources.ServiceSettings, Actions.Edit, new[] { Policies.SystemAdminPolicy });
        }

        /// <summary>
        /// UserActivity gets only Edit, under TalraLioUserPolicy, and no View entry.
        /// </summary>
        private static void AddUseractivityPolicies(IDictionary<ResourceAction, IReadOnlyCollection<PolicyModel>> policyModels)
        {
            policyModels.AddPolicy(Resources.UserActivity, Actions.Edit, new[] { Policies.TalraLioUserPolicy });
        }

        /// <summary>
        /// Deadline gets only View, under TalraLioUserPolicy.
        /// </summary>
        private static void AddDeadlinePolicies(Dictionary<ResourceAction, IReadOnlyCollection<PolicyModel>> policyModels)
        {
            policyModels.AddPolicy(Resources.Deadline, Actions.View, new[] { Policies.TalraLioUserPolicy });
        }

        private static void AddSecurityPolicies(Dictionary<ResourceAction, IReadOnlyCollection<PolicyModel>> policyModels)
        {
            // Rights may be viewed under QueryUserRightsPolicy or TalraLioUserPolicy. Meeting
            // either one is enough.
            policyModels.AddPolicy(Resources.Rights, Actions.View, new[] { Policies.QueryUserRightsPolicy, Policies.TalraLioUserPolicy });
        }

        /// <summary>
        /// Shifts get only View, under ServiceAccountPolicy.
        /// </summary>
        private static void AddShiftPolicies(Dictionary<ResourceAction, IReadOnlyCollection<PolicyModel>> policyModels)
        {
            policyModels.AddPolicy(Resources.Shifts, Actions.View, new[] { Policies.ServiceAccountPolicy });
        }

        private static void AddShiftHourPolicies(Dictionary<ResourceAction, IReadOnlyCollection<PolicyModel>> policyModels)
        {
            policyModels.AddPolicy(Resources.ShiftHours, Actions.View,  new[] {Policies.ServiceAccountPolicy});
            // ShiftHours Edit adds WorkAdminPolicy, but View lists ServiceAccountPolicy alone.
            policyModels.AddPolicy(Resources.ShiftHours, Actions.Edit, new[] { Policies.ServiceAccountPolicy, Policies.WorkAdminPolicy });
        }

        /// <summary>
        /// ServiceNotitifications lists SystemAdminPolicy and ServiceAccountPolicy for all four
        /// actions: View, Create, Edit and Delete.
        /// </summary>
        private static void AddServiceNotificationsPolicies(Dictionary<ResourceAction, IReadOnlyCollection<PolicyModel>> policyModels)
        {
            policyModels.AddPolicy(Resources.ServiceNotitifications, Actions.View, new[] { Policies.SystemAdminPolicy, Policies.ServiceAccountPolicy});
            policyModels.AddPolicy(Resources.ServiceNotitifications, Actions.Create, new[] { Policies.SystemAdminPolicy, Policies.ServiceAccountPolicy});
            policyModels.AddPolicy(Resources.ServiceNotitifications, Actions.Edit, new[] { Policies.SystemAdminPolicy, Policies.ServiceAccountPolicy});
            policyModels.AddPolicy(Resources.ServiceNotitifications, Actions.Delete, new[] { Policies.SystemAdminPolicy, Policies.ServiceAccountPolicy });
        }

        /// <summary>
        /// LegacyFederated has View and LegacyView for TalraLioUserPolicy, plus two
        /// administer-style actions.
        /// </summary>
        private static void AddLegacyFederatedPolicies(Dictionary<ResourceAction, IReadOnlyCollection<PolicyModel>> policyModels)
        {
            policyModels.AddPolicy(Resources.LegacyFederated, Actions.View, new[] { Policies.TalraLioUserPolicy });
            policyModels.AddPolicy(Resources.LegacyFederated, Actions.LegacyView, new[] { Policies.TalraLioUserPolicy });

            policyModels.AddPolicy(Resources.LegacyFederated, Actions.Administer, new[] { Policies.SystemAdminPolicy, Policies.ServiceAccountPolicy });
            // AdministerCompany lists only CompanyAdminPolicy, mirroring the Users and Groups
            // split in AddLegacySysAdminPolicies.
            policyModels.AddPolicy(Resources.LegacyFederated, Actions.AdministerCompany, new[] {Policies.CompanyAdminPolicy});
        }

        /// <summary>
        /// Integrations separate ViewBasic, open to TalraLioUserPolicy, from View, which lists
        /// SystemAdminPolicy and ServiceAccountPolicy. Edit lists only SystemAdminPolicy.
        /// </summary>
        private static void AddIntegrationPolicies(Dictionary<ResourceAction, IReadOnlyCollection<PolicyModel>> policyModels)
        {
            policyModels.AddPolicy(Resources.Integrations, Actions.ViewBasic, new[] { Policies.TalraLioUserPolicy });
            policyModels.AddPolicy(Resources.Integrations, Actions.View, new[] { Policies.SystemAdminPolicy, Policies.ServiceAccountPolicy });
            policyModels.AddPolicy(Resources.Integrations, Actions.Edit, new[] { Policies.SystemAdminPolicy });
        }

        /// <summary>
        /// Registers 27 resources, each with only a View action listing ServiceAccountPolicy alone.
        /// </summary>
        private static void AddAuditPolicies(Dictionary<ResourceAction, IReadOnlyCollection<PolicyModel>> policyModels)
        {
            policyModels.AddPolicy(Resources.AuditPriorities, Actions.View, new[] { Policies.ServiceAccountPolicy });
            policyModels.AddPolicy(Resources.AuditTasks, Actions.View, new[] { Policies.ServiceAccountPolicy });
            policyModels.AddPolicy(Resources.AuditWorkflows, Actions.View, new[] { Policies.ServiceAccountPolicy });
            policyModels.AddPolicy(Resources.AuditWorkflowSteps, Actions.View, new[] { Policies.ServiceAccountPolicy });
            policyModels.AddPolicy(Resources.AuditWorkflowStepTypes, Actions.View, new[] { Policies.ServiceAccountPolicy });
            // Resources.Timestamp is registered among the audit resources under the same rule,
            // though it has no Audit prefix.
            policyModels.AddPolicy(Resources.Timestamp, Actions.View, new[] { Policies.ServiceAccountPolicy });
            policyModels.AddPolicy(Resources.AuditWorkflowStepProperties, Actions.View, new[] { Policies.ServiceAccountPolicy });
            policyModels.AddPolicy(Resources.AuditWorkflowStepStates, Actions.View, new[] { Policies.ServiceAccountPolicy });
            policyModels.AddPolicy(Resources.AuditActivityClasses, Actions.View, new[] { Policies.ServiceAccountPolicy });
            policyModels.AddPolicy(Resources.AuditUsers, Actions.View, new[] { Policies.ServiceAccountPolicy });
            policyModels.AddPolicy(Resources.AuditDepartments, Actions.View, new[] { Policies.ServiceAccountPolicy });
            policyModels.AddPolicy(Resources.AuditUserDepartments, Actions.View, new[] { Policies.ServiceAccountPolicy });
            policyModels.AddPolicy(Resources.AuditWorkTypes, Actions.View, new[] { Policies.ServiceAccountPolicy });
            policyModels.AddPolicy(Resources.AuditWorkflowStateTypes, Actions.View, new[] { Policies.ServiceAccountPolicy });
            policyModels.AddPolicy(Resources.AuditTaskAttributes, Actions.View, new[] { Policies.ServiceAccountPolicy });
            policyModels.AddPolicy(Resources.AuditTaskDeadlineStates, Actions.View, new[] { Policies.ServiceAccountPolicy });
            policyModels.AddPolicy(Resources.AuditGroups, Actions.View, new[] { Policies.ServiceAccountPolicy });
            policyModels.AddPolicy(Resources.AuditGroupHierarchy, Actions.View, new[] { Policies.ServiceAccountPolicy });
            policyModels.AddPolicy(Resources.AuditViews, Actions.View, new[] { Policies.ServiceAccountPolicy });
            policyModels.AddPolicy(Resources.AuditPermissions, Actions.View, new[] { Policies.ServiceAccountPolicy });
            policyModels.AddPolicy(Resources.AuditFolders, Actions.View, new[] { Policies.ServiceAccountPolicy });
            policyModels.AddPolicy(Resources.AuditLanguagesText, Actions.View, new[] { Policies.ServiceAccountPolicy });
            policyModels.AddPolicy(Resources.AuditActivities, Actions.View, new[] { Policies.ServiceAccountPolicy });
            policyModels.AddPolicy(Resources.AuditShifts, Actions.View, new[] { Policies.ServiceAccountPolicy });
            policyModels.AddPolicy(Resources.AuditShiftHours, Actions.View, new[] { Policies.ServiceAccountPolicy });
            policyModels.AddPolicy(Resources.AuditUserWorkHours, Actions.View, new[] { Policies.ServiceAccountPolicy });
            policyModels.AddPolicy(Resources.AuditForms, Actions.View, new[] { Policies.ServiceAccountPolicy });
        }

        /// <summary>
        /// Folders get only View, under TalraLioUserPolicy. AuditFolders is registered separately
        /// in AddAuditPolicies.
        /// </summary>
        private static void AddFolderPolicies(Dictionary<ResourceAction, IReadOnlyCollection<PolicyModel>> policyModels)
        {
            policyModels.AddPolicy(Resources.Folders, Actions.View, new[] { Policies.TalraLioUserPolicy });
        }
    }
}
