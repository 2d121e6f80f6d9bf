using System;
using System.Collections.Generic;
using System.ServiceModel;
using TalraLio.Core;

namespace TalraLio.WcfServices
{
    /// <summary>
    /// service contract for the Group Service, defining the group/right/security service
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Required)]
    public interface IBhGroupService
    {
        /// <summary>
        /// Add group to parent group by names
        /// </summary>
        /// <param name="childGroupName">Name of child group</param>
        /// <param name="parentGroupName">Name of parent group</param>
        /// <param name="locale">Data Locale</param>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void AddToParentGroup(string childGroupName, string parentGroupName, int locale);

        /// <summary>
        /// Add group to parent group by names as Company Admin
        /// </summary>
        /// <param name="childGroupName">Name of child group</param>
        /// <param name="parentGroupName">Name of parent group</param>
        /// <param name="locale">Data Locale</param>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void AddToParentGroupAsCompanyAdmin(string childGroupName, string parentGroupName, int locale);

        /// <summary>
        /// Add group to parent group by guids
        /// </summary>
        /// <param name="childGroupGuid">Guid of child group</param>
        /// <param name="parentGroupGuid">Guid of parent group</param>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void AddToParentGroupByGuid(Guid childGroupGuid, Guid parentGroupGuid);

        /// <summary>
        /// Remove group from parent group
        /// </summary>
        /// <param name="childGroupName">Name of child group</param>
        /// <param name="parentGroupName">Name of parent group </param>
        /// <param name="locale">Data Locale</param>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void RemoveFromParentGroup(string childGroupName, string parentGroupName, int locale);

        /// <summary>
        /// Remove group from parent group as Company Admin
        /// </summary>
        /// <param name="childGroupName">Name of child group</param>
        /// <param name="parentGroupName">Name of parent group </param>
        /// <param name="locale">Data Locale</param>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void RemoveFromParentGroupAsCompanyAdmin(string childGroupName, string parentGroupName, int locale);

        /// <summary>
        /// Verify the passed childGroupGuid is a member of parent groups parentGroup (this should not be called multiple times in one callstack, use User.IsMemberOf)
        /// </summary>
        /// <param name="childGroupGuid">Guid of child group</param>
        /// <param name="parentGroupGuid">Guid of parent group</param>
        /// <returns>boolean</returns>
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        bool VerifyGroupMembership(string childGroupGuid, string parentGroupGuid);

        /// <summary>
        /// Get list of groups from database
        /// </summary>
        /// <param name="matchingName">Name of group</param>
        /// <param name="matchingDescription">Description of group</param>
        /// <param name="locale">Data Locale</param>
        /// <param name="groupTypeFilter">Group type filter to allow returning only system, personal or all groups</param>
        /// <param name="groupGuidFilter">Group guid to start search</param>
        /// <returns>List of groups</returns>
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        [FaultContract(typeof(FaultException))]
        List<GroupData> GetGroups(string matchingName, string matchingDescription, int locale, int groupTypeFilter, string groupGuidFilter);

        /// <summary>
        /// Dedicated method for getting only legacy-type groups for use in moving a group method
        /// </summary>        
        /// <returns>list of legacy groups permitted to be parent groups</returns>
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        [FaultContract(typeof(FaultException))]
        List<GroupData> GetGroupsForMove(string matchingName, string matchingDescription, string departmentName, int locale);

        /// <summary>
        /// Get list of groups and users (user are prefixed by 'u')
        /// </summary>
        /// <param name="matchingName">Name of group</param>
        /// <param name="matchingDescription">Description of group</param>
        /// <param name="locale">Data locale</param>
        /// <param name="filterGroupGuid">Filter by group guid</param>
        /// <returns>List of groups and users</returns>
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        [FaultContract(typeof(FaultException))]
        List<GroupData> GetGroupsAndUsers(string matchingName, string matchingDescription, int locale, string filterGroupGuid);

        /// <summary>
        /// Get details of a group
        /// </summary>
        /// <param name="groupName">Name of group</param>
        /// <param name="inheritedPermissions">whether to include inherited permissions</param>
        /// <param name="locale">Data locale</param>
        /// <returns>groupdata</returns>
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        [FaultContract(typeof(FaultException))]
        GroupData GetGroupInformation(string groupName, bool inheritedPermissions, int locale);

        /// <summary>
        /// Get details of a group
        /// </summary>
        /// <param name="groupNames">list of group names</param>
        /// <param name="inheritedPermissions">whether to include inherited permissions</param>
        /// <param name="locale">Data locale</param>
        /// <returns>groupdata</returns>
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        [FaultContract(typeof(FaultException))]
        List<GroupData> GetMultiGroupInformation(List<string> groupNames, bool inheritedPermissions, int locale);

        /// <summary>
        /// Add folder/user permission to group
        /// </summary>
        /// <param name="groupName">Name of group</param>
        /// <param name="folderName">Name of folder</param>
        /// <param name="folderIsUser">Whether folder is a user folder</param>
        /// <param name="locale">data locale</param>
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        [FaultContract(typeof(FaultException))]
        void AddPermission(string groupName, string folderName, bool folderIsUser, int locale);

        /// <summary>
        /// Add folder/user permission to group as Company Administrator
        /// </summary>
        /// <param name="groupName">Name of group</param>
        /// <param name="folderName">Name of folder</param>
        /// <param name="folderIsUser">Whether folder is a user folder</param>
        /// <param name="locale">data locale</param>
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        [FaultContract(typeof(FaultException))]
        void AddPermissionAsCompanyAdmin(string groupName, string folderName, bool folderIsUser, int locale);

        /// <summary>
        /// Remove folder/user permission from group permissions
        /// </summary>
        /// <param name="groupName">Name of group</param>
        /// <param name="folderName">Name of folder</param>
        /// <param name="folderIsUser">Whether folder is a user folder</param>
        /// <param name="locale">data locale</param>
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        [FaultContract(typeof(FaultException))]
        void RemovePermission(string groupName, string folderName, bool folderIsUser, int locale);

        /// <summary>
        /// Remove folder/user permission from group permissions as Company Administrator
        /// </summary>
        /// <param name="groupName">Name of group</param>
        /// <param name="folderName">Name of folder</param>
        /// <param name="folderIsUser">Whether folder is a user folder</param>
        /// <param name="locale">data locale</param>
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        [FaultContract(typeof(FaultException))]
        void RemovePermissionAsCompanyAdmin(string groupName, string folderName, bool folderIsUser, int locale);

        /// <summary>
        /// Add ability to see a user in user search dialog, to the databasw
        /// </summary>
        /// <param name="viewedFolderName">Folder that allowed to be vieqed</param>
        /// <param name="viewedFolderIsUser">Whether viewed folder is user folder</param>
        /// <param name="viewingFolderName">Folder that has been allowed to view</param>
        /// <param name="viewingFolderIsUser">Whether viewed folder is user folder</param>
        /// <param name="locale">Data Locale</param>
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        [FaultContract(typeof(FaultException))]
        void AddView(string viewedFolderName, bool viewedFolderIsUser, string viewingFolderName, bool viewingFolderIsUser, int locale);

        /// <summary>
        /// Remove ability to allow a user in search dialog, to the databasw
        /// </summary>
        /// <param name="viewedFolderName">Folder that was allowed to see</param>
        /// <param name="viewedFolderIsUser">Whether viewed folder is user folder</param>
        /// <param name="viewingFolderName">Folder that has been allowed to view</param>
        /// <param name="viewingFolderIsUser">Whether viewing folder is user folder</param>
        /// <param name="locale">Data Locale</param>
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        [FaultContract(typeof(FaultException))]
        void RemoveView(string viewedFolderName, bool viewedFolderIsUser, string viewingFolderName, bool viewingFolderIsUser, int locale);

        /// <summary>
        /// Add right Id to the group (assign this right to this group)
        /// </summary>
        /// <param name="groupName">grup name</param>
        /// <param name="rightGuid">right id</param>
        /// <param name="locale">Data Locale</param>
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        [FaultContract(typeof(FaultException))]
        void AddRightToGroup(string groupName, string rightGuid, int locale);

        /// <summary>
        /// Remove right Id from the group
        /// </summary>
        /// <param name="groupName">group name</param>
        /// <param name="rightGuid">right id</param>
        /// <param name="locale">Data Locale</param>
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        [FaultContract(typeof(FaultException))]
        void RemoveRightFromGroup(string groupName, string rightGuid, int locale);

        /// <summary>
        /// Create new system group - system group means the group will be a folder. Only for use by the administration UI
        /// </summary>
        /// <param name="name">Name of group</param>
        /// <param name="description">Description of group</param>
        /// <param name="departmentName">Name of department it applies to</param>
        /// <param name="locale">Data locale</param>
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        [FaultContract(typeof(FaultException))]
        void CreateGroup(string name, string description, string departmentName, int locale);

        /// <summary>
        /// Delete group
        /// </summary>
        /// <param name="name">Group name</param>
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        [FaultContract(typeof(FaultException))]
        void DeleteGroup(string name);

        /// <summary>
        /// Update an existing system group - only for use by the administration UI
        /// </summary>
        /// <param name="guid">Group guid</param>
        /// <param name="name">Name of group</param>
        /// <param name="description">Description</param>
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        [FaultContract(typeof(FaultException))]
        void UpdateGroup(string guid, string name, string description);

        /// <summary>
        /// Moves an existing group to a different parent.  This does not change the permissions structure.
        /// </summary>
        /// <param name="groupName">group to move</param>
        /// <param name="oldDepartmentName">The dept to move them away from</param>
        /// <param name="newDepartmentName">The dept to move them to</param>
        /// <param name="locale">Data Locale</param>
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        [FaultContract(typeof(FaultException))]
        void MoveGroup(string groupName, string oldDepartmentName, string newDepartmentName, int locale);

        /// <summary>
        /// Get the group list for the Data Security management UI
        /// </summary>
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        [FaultContract(typeof(FaultException))]
        List<GroupData> GetSystemGroupsForDepartment(string departmentName, int locale);

        /// <summary>
        /// Get the list of rights from the database
        /// </summary>
        /// <param name="matchingName">Matching name string</param>
        /// <param name="locale">Data Locale</param>
        /// <returns>List of rights</returns>
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        [FaultContract(typeof(FaultException))]
        List<RightData> GetRights(string matchingName, int locale);

        /// <summary>
        /// Add group to parent group by names
        /// </summary>
        /// <param name="identityToken">User's identity token</param>
        /// <param name="childGroupName">Name of child group</param>
        /// <param name="parentGroupName">Name of parent group</param>
        /// <param name="locale">Data Locale</param>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void AddToParentGroupSecure(TalraLio.Core.IdentityToken identityToken, string childGroupName, string parentGroupName, int locale);

        /// <summary>
        /// Add group to parent group by guids
        /// </summary>
        /// <param name="identityToken">User's identity token</param>
        /// <param name="childGroupGuid">Guid of child group</param>
        /// <param name="parentGroupGuid">Guid of parent group</param>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void AddToParentGroupByGuidSecure(TalraLio.Core.IdentityToken identityToken, Guid childGroupGuid, Guid parentGroupGuid);

        /// <summary>
        /// Remove group from parent group
        /// </summary>
        /// <param name="identityToken">User's identity token</param>
        /// <param name="childGroupName">Name of child group</param>
        /// <param name="parentGroupName">Name of parent group </param>
        /// <param name="locale">Data Locale</param>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void RemoveFromParentGroupSecure(TalraLio.Core.IdentityToken identityToken, string childGroupName, string parentGroupName, int locale);

        /// <summary>
        /// Verify the passed childGroupGuid is a member of parent groups parentGroup (this should not be called multiple times in one callstack, use User.IsMemberOf)
        /// </summary>
        /// <param name="identityToken">User's identity token</param>
        /// <param name="childGroupGuid">Guid of child group</param>
        /// <param name="parentGroupGuid">Guid of parent group</param>
        /// <returns>boolean</returns>
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        bool VerifyGroupMembershipSecure(TalraLio.Core.IdentityToken identityToken, string childGroupGuid, string parentGroupGuid);

        /// <summary>
        /// Get list of groups from database
        /// </summary>
        /// <param name="identityToken">User's identity token</param>
        /// <param name="matchingName">Name of group</param>
        /// <param name="matchingDescription">Description of group</param>
        /// <param name="locale">Data Locale</param>
        /// <param name="groupTypeFilter">Group type filter to allow returning only system, personal or all groups</param>
        /// <param name="groupGuidFilter">Group guid to start search</param>
        /// <returns>List of groups</returns>
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        [FaultContract(typeof(FaultException))]
        List<GroupData> GetGroupsSecure(TalraLio.Core.IdentityToken identityToken, string matchingName, string matchingDescription, int locale, int groupTypeFilter, string groupGuidFilter);

        /// <summary>
        /// Dedicated method for getting only legacy-type groups for use in moving a group method
        /// </summary>        
        /// <param name="identityToken">User's identity token</param>
        /// <returns>list of legacy groups permitted to be parent groups</returns>
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        [FaultContract(typeof(FaultException))]
        List<GroupData> GetGroupsForMoveSecure(TalraLio.Core.IdentityToken identityToken, string matchingName, string matchingDescription, string departmentName, int locale);

        /// <summary>
        /// Get list of groups and users (user are prefixed by 'u')
        /// </summary>
        /// <param name="identityToken">User's identity token</param>
        /// <param name="matchingName">Name of group</param>
        /// <param name="matchingDescription">Description of group</param>
        /// <param name="locale">Data locale</param>
        /// <param name="filterGroupGuid">Filter by group guid</param>
        /// <returns>List of groups and users</returns>
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        [FaultContract(typeof(FaultException))]
        List<GroupData> GetGroupsAndUsersSecure(TalraLio.Core.IdentityToken identityToken, string matchingName, string matchingDescription, int locale, string filterGroupGuid);

        /// <summary>
        /// Get details of a group
        /// </summary>
        /// <param name="identityToken">User's identity token</param>
        /// <param name="groupName">Name of group</param>
        /// <param name="inheritedPermissions">whether to include inherited permissions</param>
        /// <param name="locale">Data locale</param>
        /// <returns>groupdata</returns>
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        [FaultContract(typeof(FaultException))]
        GroupData GetGroupInformationSecure(TalraLio.Core.IdentityToken identityToken, string groupName, bool inheritedPermissions, int locale);

        /// <summary>
        /// Get details of a group
        /// </summary>
        /// <param name="identityToken">User's identity token</param>
        /// <param name="groupNames">list of group names</param>
        /// <param name="inheritedPermissions">whether to include inherited permissions</param>
        /// <param name="locale">Data locale</param>
        /// <returns>groupdata</returns>
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        [FaultContract(typeof(FaultException))]
        List<GroupData> GetMultiGroupInformationSecure(TalraLio.Core.IdentityToken identityToken, List<string> groupNames, bool inheritedPermissions, int locale);

        /// <summary>
        /// Add folder/user permission to group
        /// </summary>
        /// <param name="identityToken">User's identity token</param>
        /// <param name="groupName">Name of group</param>
        /// <param name="folderName">Name of folder</param>
        /// <param name="folderIsUser">Whether folder is a user folder</param>
        /// <param name="locale">data locale</param>
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        [FaultContract(typeof(FaultException))]
        void AddPermissionSecure(TalraLio.Core.IdentityToken identityToken, string groupName, string folderName, bool folderIsUser, int locale);

        /// <summary>
        /// Remove folder/user permission from group permissions
        /// </summary>
        /// <param name="identityToken">User's identity token</param>
        /// <param name="groupName">Name of group</param>
        /// <param name="folderName">Name of folder</param>
        /// <param name="folderIsUser">Whether folder is a user folder</param>
        /// <param name="locale">data locale</param>
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        [FaultContract(typeof(FaultException))]
        void RemovePermissionSecure(TalraLio.Core.IdentityToken identityToken, string groupName, string folderName, bool folderIsUser, int locale);
        /// <summary>
        /// Add ability to see a user in user search dialog, to the databasw
        /// </summary>
        /// <param name="identityToken">User's identity token</param>
        /// <param name="viewedFolderName">Folder that allowed to be vieqed</param>
        /// <param name="viewedFolderIsUser">Whether viewed folder is user folder</param>
        /// <param name="viewingFolderName">Folder that has been allowed to view</param>
        /// <param name="viewingFolderIsUser">Whether viewed folder is user folder</param>
        /// <param name="locale">Data Locale</param>
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        [FaultContract(typeof(FaultException))]
        void AddViewSecure(TalraLio.Core.IdentityToken identityToken, string viewedFolderName, bool viewedFolderIsUser, string viewingFolderName, bool viewingFolderIsUser, int locale);
        /// <summary>
        /// Remove ability to allow a user in search dialog, to the databasw
        /// </summary>
        /// <param name="identityToken">User's identity token</param>
        /// <param name="viewedFolderName">Folder that was allowed to see</param>
        /// <param name="viewedFolderIsUser">Whether viewed folder is user folder</param>
        /// <param name="viewingFolderName">Folder that has been allowed to view</param>
        /// <param name="viewingFolderIsUser">Whether viewing folder is user folder</param>
        /// <param name="locale">Data Locale</param>
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        [FaultContract(typeof(FaultException))]
        void RemoveViewSecure(TalraLio.Core.IdentityToken identityToken, string viewedFolderName, bool viewedFolderIsUser, string viewingFolderName, bool viewingFolderIsUser, int locale);

        /// <summary>
        /// Add right Id to the group (assign this right to this group)
        /// </summary>
        /// <param name="identityToken">User's identity token</param>
        /// <param name="groupName">grup name</param>
        /// <param name="rightGuid">right id</param>
        /// <param name="locale">Data Locale</param>
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        [FaultContract(typeof(FaultException))]
        void AddRightToGroupSecure(TalraLio.Core.IdentityToken identityToken, string groupName, string rightGuid, int locale);

        /// <summary>
        /// Remove right Id from the group
        /// </summary>
        /// <param name="identityToken">User's identity token</param>
        /// <param name="groupName">group name</param>
        /// <param name="rightGuid">right id</param>
        /// <param name="locale">Data Locale</param>
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        [FaultContract(typeof(FaultException))]
        void RemoveRightFromGroupSecure(TalraLio.Core.IdentityToken identityToken, string groupName, string rightGuid, int locale);

        /// <summary>
        /// Create new system group - system group means the group will be a folder. Only for use by the administration UI
        /// </summary>
        /// <param name="identityToken">User's identity token</param>
        /// <param name="name">Name of group</param>
        /// <param name="description">Description of group</param>
        /// <param name="departmentName">Name of department it applies to</param>
        /// <param name="locale">Data locale</param>
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        [FaultContract(typeof(FaultException))]
        void CreateGroupSecure(TalraLio.Core.IdentityToken identityToken, string name, string description, string departmentName, int locale);

        /// <summary>
        /// Delete group
        /// </summary>
        /// <param name="identityToken">User's identity token</param>
        /// <param name="name">Group name</param>
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        [FaultContract(typeof(FaultException))]
        void DeleteGroupSecure(TalraLio.Core.IdentityToken identityToken, string name);

        /// <summary>
        /// Update an existing system group - only for use by the administration UI
        /// </summary>
        /// <param name="identityToken">User's identity token</param>
        /// <param name="guid">Group guid</param>
        /// <param name="name">Name of group</param>
        /// <param name="description">Description</param>
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        [FaultContract(typeof(FaultException))]
        void UpdateGroupSecure(TalraLio.Core.IdentityToken identityToken, string guid, string name, string description);

        /// <summary>
        /// Moves an existing group to a different parent.  This does not change the permissions structure.
        /// </summary>
        /// <param name="identityToken">User's identity token</param>
        /// <param name="groupName">group to move</param>
        /// <param name="oldDepartmentName">The dept to move them away from</param>
        /// <param name="newDepartmentName">The dept to move them to</param>
        /// <param name="locale">Data Locale</param>
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        [FaultContract(typeof(FaultException))]
        void MoveGroupSecure(TalraLio.Core.IdentityToken identityToken, string groupName, string oldDepartmentName, string newDepartmentName, int locale);

        /// <summary>
        /// Get the group list for the Data Security management UI
        /// </summary>
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        [FaultContract(typeof(FaultException))]
        List<GroupData> GetSystemGroupsForDepartmentSecure(TalraLio.Core.IdentityToken identityToken, string departmentName, int locale);

        /// <summary>
        /// Get the list of rights from the database
        /// </summary>
        /// <param name="identityToken">User's identity token</param>
        /// <param name="matchingName">Matching name string</param>
        /// <param name="locale">Data Locale</param>
        /// <returns>List of rights</returns>
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        [FaultContract(typeof(FaultException))]
        List<RightData> GetRightsSecure(TalraLio.Core.IdentityToken identityToken, string matchingName, int locale);
    }
}
