/*
 * Declares the second user contract, on the Default namespace. It covers user create, update and
 * delete, relationships and shift hours, counts, searches and lookups. The aliases pin each
 * ambiguous name to one namespace: User, UserBase and UserRelationship to Model, UserShift to
 * Model.v2, UserSearchCondition and SearchCondition to Core, and UserSearchType to NetCommon.
 * Operations return either full User objects or UserBase.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TalraLio.Core;
using TalraLio.NetCommon;
using TalraLio.Services.Common.Faults;
using TalraLio.Services.Common.Model;
using TalraLio.Services.Common.Model.v2;

using User = TalraLio.Services.Common.Model.User;
using UserBase = TalraLio.Services.Common.Model.UserBase;
using UserRelationship = TalraLio.Services.Common.Model.UserRelationship;
using UserShift = TalraLio.Services.Common.Model.v2.UserShift;
using UserSearchCondition = TalraLio.Core.UserSearchCondition;
using SearchCondition = TalraLio.Core.SearchCondition;
using UserSearchType = TalraLio.NetCommon.UserSearchType;

namespace TalraLio.Services.Common.Interfaces
{
	[ServiceContract(Namespace = Namespaces.Default)]
	public interface IUserService2
	{
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        void Create(User user);

        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        void Update(User user);

        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        void UpdateRelationships(Guid userId, List<UserRelationship> relationships);

        /// <summary>
        /// timezone is a plain string sent alongside the v2 UserShift; the contract does not
        /// constrain its format.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        void UpdateShiftHours(Guid userId, UserShift userShift, string timezone);

        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        void Delete(Guid userId);

        /// <summary>
        /// userType is a raw int rather than an enum, so the contract does not limit which values
        /// may be sent.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        int GetNumberOfUsers(int userType);

        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        IEnumerable<User> RetrieveUsers(UserSearchCondition searchCondition, out int totalCount);

        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        IEnumerable<User> RetrieveAllUsers();

        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        IEnumerable<User> RetrieveUsersById(IEnumerable<Guid> userIds);

        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        User RetrieveUserById(Guid userId);

        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        User RetrieveUserByName(string name);

        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        UserBase GetUser(Guid userId);

        /// <summary>
        /// GetUser and GetUser2 share a signature and return type; WCF needs distinct operation
        /// names, and the two differ only in server behaviour.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        UserBase GetUser2(Guid userId);

        /// <summary>
        /// taskType is nullable, so callers may pass null for it; totalCount comes back as an out
        /// parameter.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        IEnumerable<UserBase> GetAuthors(SearchCondition searchCondition, int? taskType, out int totalCount);

        /// <summary>
        /// UserSearchType here is the NetCommon type, through the alias at the top.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        IEnumerable<UserBase> GetUsers(UserSearchCondition userSearchCondition, UserSearchType userSearchType, out int totalCount);

        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        IEnumerable<UserBase> GetUsersById(IEnumerable<Guid> userIds);

        /// <summary>
        /// userType is again a raw int, so any integer can be sent.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        IEnumerable<UserBase> GetUsersForDepartment(Guid deptId, int userType);

        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        IEnumerable<UserBase> GetDepartmentWorkAdmins(Guid deptId);
    }
}
