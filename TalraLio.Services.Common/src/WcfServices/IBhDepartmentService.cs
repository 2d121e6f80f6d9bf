/*
 * Session-based contract for the department tree, department and user folders, and company
 * records; nine operations come in a plain form and a Secure form that takes an IdentityToken
 * first and otherwise the same arguments, and most accept a caller's flowed transaction.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

using TalraLio.Core;
using TalraLio.Core.Data;

namespace TalraLio.WcfServices
{
    /// <summary>
    /// SessionMode.Required means each client proxy gets its own session, and a binding without
    /// session support cannot host this contract.
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Required)]
    public interface IBhDepartmentService
    {
        /// <summary>
        /// Checks if the provided department name is unique in the database
        /// </summary>
        /// <param name="departmentName">THe department name being to tested</param>
        /// <returns>True if name is unique, false if name exists already</returns>
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        bool IsDepartmentNameUnique(String departmentName);

        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        List<DepartmentHierarchyData> GetDepartmentHierarchy(Int32 locale);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        DepartmentData GetDepartmentInfo(String departmentName, Int32 locale);

        /// <summary>
        /// The parent department is given by name, not Guid, and newWorkflowName is passed as a
        /// plain string alongside the locale.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void CreateDepartment(String departmentName,
                              String departmentDescription,
                              String parentDepartmentName,
                              String newWorkflowName,
                              Int32 locale);

        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        List<FolderData> GetDepartmentFolders(String matchingName,
                                              String matchingDescription,
                                              Int32 locale);

        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        List<FolderData> GetDepartmentAndUserFolders(String matchingName,
                                                     String matchingDescription,
                                                     Int32 locale);

        /// <summary>
        /// Takes the same name and description filters as the two folder searches above but returns
        /// DepartmentData instead of FolderData.
        /// </summary>
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        List<DepartmentData> GetDepartmentsForDeletion(String matchingName,
                                                       String matchingDescription,
                                                       Int32 locale);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void DeleteDepartment(String departmentName);

        /// <summary>
        /// Takes the department's Guid as a String, unlike GetCompanyFromDepartmentId, which takes
        /// a Guid.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void EditDepartmentDetails(String departmentGuid,
                                   String departmentName,
                                   String departmentDescription,
                                   Int32 locale);

        #region secure

        /// <summary>
        /// Matches IsDepartmentNameUnique with an IdentityToken in front; the token travels in the
        /// message as an ordinary parameter.
        /// </summary>
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        Boolean IsDepartmentNameUniqueSecure(IdentityToken token, String departmentName);

        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        List<DepartmentHierarchyData> GetDepartmentHierarchySecure(IdentityToken token, Int32 locale);

        /// <summary>
        /// Unlike GetDepartmentInfo, this form declares no fault contract.
        /// </summary>
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        DepartmentData GetDepartmentInfoSecure(IdentityToken token, String departmentName, Int32 locale);

        /// <summary>
        /// Mirrors CreateDepartment with the token in front; parent and workflow are still given by
        /// name.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void CreateDepartmentSecure(IdentityToken token,
                                    String departmentName,
                                    String departmentDescription,
                                    String parentDepartmentName,
                                    String newWorkflowName,
                                    Int32 locale);

        /// <summary>
        /// Unlike GetDepartmentFolders and every other Secure operation here, this carries no
        /// TransactionFlow attribute, so a caller's transaction is not flowed into it.
        /// </summary>
        [OperationContract]
        List<FolderData> GetDepartmentFoldersSecure(IdentityToken token,
                                                    String matchingName,
                                                    String matchingDescription,
                                                    Int32 locale);

        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        List<FolderData> GetDepartmentAndUserFoldersSecure(IdentityToken token,
                                                           String matchingName,
                                                           String matchingDescription,
                                                           Int32 locale);

        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        List<DepartmentData> GetDepartmentsForDeletionSecure(IdentityToken token,
                                                             String matchingName,
                                                             String matchingDescription,
                                                             Int32 locale);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void DeleteDepartmentSecure(IdentityToken token, String departmentName);

        /// <summary>
        /// Mirrors EditDepartmentDetails, again with the department Guid passed as a String.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void EditDepartmentDetailsSecure(IdentityToken token,
                                         String departmentGuid,
                                         String departmentName,
                                         String departmentDescription,
                                         Int32 locale);
        #endregion
        
        /// <summary>
        /// The root department is the only department that has no parent
        /// </summary>
        /// <returns>The details of the root department</returns>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        DepartmentData GetRootDepartment(Int32 locale);

        /// <summary>
        /// IsOneWay=false is the WCF default, so this is request-reply; its faults carry a
        /// BhErrorCode detail instead of the FaultException the department operations declare.
        /// </summary>
        [OperationContract(IsOneWay=false)]
        [FaultContract(typeof(BhErrorCode))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void CreateCompany(Company company);

        /// <summary>
        /// Looks the company up by a department's Guid, the only department identifier in this
        /// contract typed as Guid.
        /// </summary>
        [OperationContract(IsOneWay=false)]
        [FaultContract(typeof(BhErrorCode))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        Company GetCompanyFromDepartmentId(Guid departmentGuid);

        /// <summary>
        /// Same fault and transaction settings as CreateCompany; the whole Company object is sent.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(BhErrorCode))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void UpdateCompany(Company company);
    }
}
