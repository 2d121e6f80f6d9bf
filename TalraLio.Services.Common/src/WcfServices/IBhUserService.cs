/*
 * Declares the WCF contract through which clients authenticate users and manage user accounts,
 * authentication entries, works-for relationships, templates and email addresses, and query users,
 * templates, workflows and tasks. The contract holds no state or logic of its own: a service class
 * implements it, and a proxy built from it sends each call as a request-reply message, including
 * the void ones, since none is marked one-way. Because sessions are required, all calls through
 * one proxy channel share one session. A later block of operations ending in Secure repeats
 * earlier ones with an IdentityToken as the first argument, and the AsCompanyAdmin operations
 * repeat others with identical parameter lists.
 */
#region Using directives

using TalraLio.Core;
using TalraLio.NetCommon;
using System;
using System.Collections.Generic;
using System.ServiceModel;

#endregion

namespace TalraLio.WcfServices
{
    /// <summary>
    /// SessionMode.Required makes WCF reject any endpoint whose binding cannot carry a session,
    /// such as BasicHttpBinding, when the host or channel factory opens. Switching this endpoint to
    /// a sessionless binding therefore fails at startup, not on the first call. Each operation name
    /// must stay unique, because WCF uses the method name as the operation name; an overload added
    /// here would need a distinct Name in its OperationContract, or opening the host throws.
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Required)]
    public interface IBhUserService
    {
        #region Operations

        /// <summary>
        /// TransactionFlow Allowed lets a client transaction flow into the call only when the
        /// binding has transaction flow enabled; otherwise the call runs without it. This is the
        /// only operation that takes the authentication kind as the AuthenticationType enum rather
        /// than an int. The out userGuid travels back in the reply message alongside the
        /// AuthenticateResult, so the caller gets both from one round trip.
        /// </summary>
        [OperationContract, TransactionFlow(TransactionFlowOption.Allowed)]
        AuthenticateResult Authenticate(string userName, string password, AuthenticationType authenticationType, bool lockOnFailure, out string userGuid);

        /// <summary>
        /// Takes a user name but no password or other credential, and returns the same result and
        /// out userGuid shape as Authenticate.
        /// </summary>
        [OperationContract, TransactionFlow(TransactionFlowOption.Allowed)]
        AuthenticateResult AuthenticateAD(string userName, out string userGuid);

        /// <summary>
        /// ActivateUser and ResetUserPassword have the same parameter types and return type, so a
        /// call sent to the wrong one still compiles; only the operation name tells them apart on
        /// the wire. Neither takes a user identifier, only the token string and the new password.
        /// </summary>
        [OperationContract, TransactionFlow(TransactionFlowOption.Allowed)]
        bool ActivateUser(string activationToken, string password);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        bool ResetUserPassword(string activationToken, string password);

        /// <summary>
        /// The reply carries only the returned string, and the request carries only the email
        /// address.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        string GeneratePasswordResetRequest(string emailAddress);

        /// <summary>
        /// The user is identified by a string here, not a Guid, so the contract does no format
        /// check on it; a malformed value reaches the implementation as is.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void UnlockUser(string userGuid);

        /// <summary>
        /// One operation covers both directions; the bool chooses whether the account ends up
        /// enabled or disabled.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void SetUserAccountEnabled(string userGuid, bool enabled);

        /// <summary>
        /// All thirteen arguments are positional, and many adjacent ones are strings, so swapping
        /// two of them still compiles. The authenticationType and locale parameters are plain ints,
        /// so any int value passes serialization with no enum range check at the contract. Unlike
        /// CreateUserWithGuid, this takes no email address or external-user flag.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void CreateUser(string userName, string firstName, string lastName, string initials, string description, int authenticationType, string userID, string password, string departmentName, string templateName, string jobTitle, string officeGuid, int locale);

        /// <summary>
        /// The caller chooses the new user's Guid. Compared with CreateUser, emailAddress is
        /// inserted after description and isExternalUser after departmentName, which shifts the
        /// positions of the later string arguments.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void CreateUserWithGuid(Guid userGuid, string userName, string firstName, string lastName, string initials, string description, string emailAddress, int authenticationType, string userID, string password, string departmentName, bool isExternalUser, string templateName, string jobTitle, string officeGuid, int locale);

        /// <summary>
        /// Same parameter list as CreateUserWithGuid; only the operation name differs.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void CreateUserWithGuidAsCompanyAdmin(Guid userGuid, string userName, string firstName, string lastName, string initials, string description, string emailAddress, int authenticationType, string userID, string password, string departmentName, bool isExternalUser, string templateName, string jobTitle, string officeGuid, int locale);

        /// <summary>
        /// Identifies the user by name, not by Guid.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void DeleteUser(string userName, bool forceDeletion);

        /// <summary>
        /// Identifies the user by a string userGuid and also takes a userName among the values to
        /// store. Unlike EditAdUserDetails, this takes no emailAddress.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void EditUserDetails(string userGuid, string userName, string firstName, string lastName, string initials, string description, string templateName, string jobTitle, string officeGuid, int locale);

        /// <summary>
        /// Same parameter list as EditUserDetails; only the operation name differs.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void EditUserDetailsAsCompanyAdmin(string userGuid, string userName, string firstName, string lastName, string initials, string description, string templateName, string jobTitle, string officeGuid, int locale);

        /// <summary>
        /// Same as EditUserDetails except that emailAddress is inserted after description.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void EditAdUserDetails(string userGuid, string userName, string firstName, string lastName, string initials, string description, string emailAddress, string templateName, string jobTitle, string officeGuid, int locale);

        /// <summary>
        /// Takes both the old and the new department name as strings, so the caller must supply the
        /// current department rather than the service deriving it from the user name.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void MoveUser(string userName, string oldDepartmentName, string newDepartmentName, int locale);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void MoveUserAsCompanyAdmin(string userName, string oldDepartmentName, string newDepartmentName, int locale);

        /// <summary>
        /// An authentication entry is described by an int kind, a principal and a credential, with
        /// no enum check on the kind at the contract.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void AddUserAuthentication(string userName, int authenticationType, string principal, string credential);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void AddUserAuthenticationAsCompanyAdmin(string userName, int authenticationType, string principal, string credential);

        /// <summary>
        /// Adds a forcedPasswordChange flag to the AddUserAuthentication parameters; this operation
        /// has no Secure or AsCompanyAdmin counterpart.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void UpdateUserAuthentication(string userName, int authenticationType,
                                      string principal, string credential, bool forcedPasswordChange);

        /// <summary>
        /// Keyed by kind and principal only, with no user name, so that pair is all the request
        /// carries to select the entry.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void RemoveUserAuthentication(int authenticationType, string principal);

        /// <summary>
        /// Keyed by a single userId string.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void RemoveTelephonyUserAuthentication(string userId);

        /// <summary>
        /// Add and Remove take identical parameters, so one argument set can be used to undo the
        /// other.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void AddWorksForRelationship(string secretaryName, string worksForName, bool isFeeEarner, int locale);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void RemoveWorksForRelationship(string secretaryName, string worksForName, bool isFeeEarner, int locale);

        /// <summary>
        /// The query operations from here to GetWorkflowsForUsers declare no FaultContract, so no
        /// fault type for them appears in the contract metadata.
        /// </summary>
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        int GetNumberOfUsers();

        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        int GetNumberOfUsersInGroup(Guid groupGuid);

        /// <summary>
        /// The three matching strings and the locale travel as given; any matching rules, including
        /// for null or empty strings, belong to the implementation.
        /// </summary>
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        List<UserData> GetUsers(string matchingName, string matchingDescription, string matchingDepartment, int locale);

        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        List<UserData> GetUsersByType(string matchingName, string matchingDescription, string matchingDepartment, TalraLioUserType userType, int locale);

        /// <summary>
        /// Returns AdminData rather than UserData, and takes both a matchingDepartment filter and a
        /// separate departmentName.
        /// </summary>
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        List<AdminData> GetUsersNotInDepartment(string matchingName, string matchingDescription, string matchingDepartment, string departmentName, int locale);

        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        List<FolderData> GetWorksForFolders(string matchingName, string matchingDescription, int locale);

        /// <summary>
        /// The template kind filter is a plain int, as in CreateTemplate and EditTemplate.
        /// </summary>
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        List<TemplateData> GetTemplates(string matchingName, string matchingDescription, int matchingType, int locale);

        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        List<UserData> GetTemplateUsers(string matchingName, string matchingDescription, string matchingDepartment, int locale);

        /// <summary>
        /// The includeUsers flag chooses whether the returned TemplateData is requested with its
        /// users.
        /// </summary>
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        TemplateData GetTemplateInformation(string templateName, int locale, bool includeUsers);

        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        UserData GetUserInformation(string userName, bool fullInformation, int locale);

        /// <summary>
        /// Same as GetUserInformation but keyed by a Guid instead of a user name.
        /// </summary>
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        UserData GetUserInformationFromUserGuid(Guid userGuid, bool fullInformation, int locale);

        /// <summary>
        /// Returns Guid?, so a null reply is part of the contract and callers must handle it.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        Guid? GetUserGuidFromUserDisplayName(string userDisplayName);

        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        string GetUserNameFromUserID(string userID);

        /// <summary>
        /// The user is passed as a string userGuid, not a Guid.
        /// </summary>
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        List<WorkflowData> GetWorkflowsForUsers(string userGuid, int locale);

        /// <summary>
        /// The template body travels as a plain string; nothing at the contract level checks that
        /// it is well-formed XML.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void CreateTemplate(string templateName, string templateDesc, int templateType, string xmlContents);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void DeleteTemplate(string templateName, int locale);

        /// <summary>
        /// The template is identified by a string templateGuid, while templateName is among the
        /// values to store.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void EditTemplate(string templateGuid, string templateName, string templateDesc, int templateType, string xmlContents);

        /// <summary>
        /// AddUserToTemplate and RemoveUserFromTemplate take identical parameters.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void AddUserToTemplate(string templateName, string userName, int locale);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void RemoveUserFromTemplate(string templateName, string userName, int locale);

        /// <summary>
        /// The synchronised flag is only set on add; RemoveEmailAddress takes no such flag.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void AddEmailAddress(string userName, string emailAddress, bool synchronised);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void RemoveEmailAddress(string userName, string emailAddress);

        /// <summary>
        /// Same parameters as AddEmailAddress and RemoveEmailAddress, with only the operation names
        /// differing.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void AddEmailAddressAsCompanyAdmin(string userName, string emailAddress, bool synchronised);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void RemoveEmailAddressAsCompanyAdmin(string userName, string emailAddress);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        List<string> GetUserEmailAddresses(Guid userGuid);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        bool DoesUserHaveRight(Guid userGuid, Guid rightGuid);

        /// <summary>
        /// Without a TransactionFlow attribute the default NotAllowed applies, so no client
        /// transaction flows into this call even on a transaction-aware binding. folderGuid may be
        /// null. The Task type is written fully qualified because TalraLio.Core.Data is not among
        /// the using directives.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        List<TalraLio.Core.Data.Task> GetTasks(Guid userGuid, Guid? folderGuid, List<Guid> taskStates, int locale);

        /// <summary>
        /// Also lacks TransactionFlow, so it never joins a client transaction; System.Guid and Guid
        /// are the same type here.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        bool CanUserAccessUser(System.Guid userGuid, Guid requestedUserGuid);

        /// <summary>
        /// Returns Guid?; a null reply must be handled by the caller.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        Guid? GetUserGuidFromEmailAddress(string emailAddress);

        /// <summary>
        /// Returns the locale as a string, while every other operation that takes a locale takes an
        /// int, so callers convert between the two themselves. Like GetTasks, it does not join a
        /// client transaction.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        string GetUserLocale(Guid userGuid);

        /// <summary>
        /// From here the Secure operations prepend an IdentityToken. Each one except
        /// UnlockUserAccountSecure repeats an earlier operation by name, mostly with the same
        /// remaining parameters.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void UnlockUserSecure(IdentityToken identityToken, string userGuid);

        /// <summary>
        /// Unlike UnlockUserSecure, the user is a typed Guid and an AccountType is added; there is
        /// no non-Secure counterpart.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void UnlockUserAccountSecure(IdentityToken identityToken, Guid userGuid, AccountType accountType);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void CreateUserSecure(IdentityToken identityToken, string userName, string firstName, string lastName, string initials, string description, int authenticationType, string userID, string password, string departmentName, string templateName, string jobTitle, string officeGuid, int locale);

        /// <summary>
        /// The parameter list differs from CreateUserWithGuid: there is no isExternalUser, so
        /// templateName follows departmentName directly.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void CreateUserWithGuidSecure(IdentityToken identityToken, Guid userGuid, string userName, string firstName, string lastName, string initials, string description, string emailAddress, int authenticationType, string userID, string password, string departmentName, string templateName, string jobTitle, string officeGuid, int locale);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void DeleteUserSecure(IdentityToken identityToken, string userName, bool forceDeletion);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void EditUserDetailsSecure(IdentityToken identityToken, string userGuid, string userName, string firstName, string lastName, string initials, string description, string templateName, string jobTitle, string officeGuid, int locale);

        /// <summary>
        /// The parameter list differs from EditAdUserDetails: there is no jobTitle, so officeGuid
        /// follows templateName directly.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void EditAdUserDetailsSecure(IdentityToken identityToken, string userGuid, string userName, string firstName, string lastName, string initials, string description, string emailAddress, string templateName, string officeGuid, int locale);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void MoveUserSecure(IdentityToken identityToken, string userName, string oldDepartmentName, string newDepartmentName, int locale);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void AddUserAuthenticationSecure(IdentityToken identityToken, string userName, int authenticationType, string principal, string credential);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void RemoveUserAuthenticationSecure(IdentityToken identityToken, int authenticationType, string principal);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void RemoveTelephonyUserAuthenticationSecure(IdentityToken identityToken, string userId);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void AddWorksForRelationshipSecure(IdentityToken identityToken, string secretaryName, string worksForName, bool isFeeEarner, int locale);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void RemoveWorksForRelationshipSecure(IdentityToken identityToken, string secretaryName, string worksForName, bool isFeeEarner, int locale);

        /// <summary>
        /// The Secure queries from here to GetWorkflowsForUsersSecure declare no FaultContract,
        /// like their counterparts above.
        /// </summary>
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        int GetNumberOfUsersSecure(IdentityToken identityToken);

        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        int GetNumberOfUsersInGroupSecure(IdentityToken identityToken, Guid groupGuid);

        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        List<UserData> GetUsersSecure(IdentityToken identityToken, string matchingName, string matchingDescription, string matchingDepartment, int locale);

        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        List<UserData> GetUsersByTypeSecure(IdentityToken identityToken, string matchingName, string matchingDescription, string matchingDepartment, TalraLioUserType userType, int locale);

        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        List<AdminData> GetUsersNotInDepartmentSecure(IdentityToken identityToken, string matchingName, string matchingDescription, string matchingDepartment, string departmentName, int locale);

        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        List<FolderData> GetWorksForFoldersSecure(IdentityToken identityToken, string matchingName, string matchingDescription, int locale);

        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        List<TemplateData> GetTemplatesSecure(IdentityToken identityToken, string matchingName, string matchingDescription, int matchingType, int locale);

        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        List<UserData> GetTemplateUsersSecure(IdentityToken identityToken, string matchingName, string matchingDescription, string matchingDepartment, int locale);

        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        TemplateData GetTemplateInformationSecure(IdentityToken identityToken, string templateName, int locale, bool includeUsers);

        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        UserData GetUserInformationSecure(IdentityToken identityToken, string userName, bool fullInformation, int locale);

        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        string GetUserNameFromUserIDSecure(IdentityToken identityToken, string userID);

        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        List<WorkflowData> GetWorkflowsForUsersSecure(IdentityToken identityToken, string userGuid, int locale);

        /// <summary>
        /// The Secure template and email operations declare the FaultContract, matching their
        /// counterparts.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void CreateTemplateSecure(IdentityToken identityToken, string templateName, string templateDesc, int templateType, string xmlContents);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void DeleteTemplateSecure(IdentityToken identityToken, string templateName, int locale);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void EditTemplateSecure(IdentityToken identityToken, string templateGuid, string templateName, string templateDesc, int templateType, string xmlContents);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void AddUserToTemplateSecure(IdentityToken identityToken, string templateName, string userName, int locale);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void RemoveUserFromTemplateSecure(IdentityToken identityToken, string templateName, string userName, int locale);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void AddEmailAddressSecure(IdentityToken identityToken, string userName, string emailAddress, bool synchronised);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void RemoveEmailAddressSecure(IdentityToken identityToken, string userName, string emailAddress);

        /// <summary>
        /// Both Execute operations take a typed Guid for the user and a template name, and neither
        /// has a Secure counterpart. The move variant also needs the old department name.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void ExecuteCreateUserTemplate(string templateName, System.Guid userGuid, int locale);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void ExecuteMoveUserTemplate(string templateName, System.Guid userGuid, string oldDepartmentName, int locale);

        /// <summary>
        /// No parameter identifies a user, so which user is described is decided inside the
        /// service, not by the message. It declares neither FaultContract nor TransactionFlow, so
        /// it never joins a client transaction.
        /// </summary>
        [OperationContract]
        UserData GetUserInfo(bool fullInformation, int locale);

        #endregion
    }
}
