/*
 * Declares the first user contract: it creates and updates users, searches them with a total
 * count, and looks users up by one id, by several ids or through a parameterless call. The User
 * alias pins the name to Model.User.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TalraLio.Core;
using TalraLio.Services.Common.Faults;
using TalraLio.Services.Common.Model;

using User = TalraLio.Services.Common.Model.User;

namespace TalraLio.Services.Common.Interfaces
{
	[ServiceContract(Namespace = Namespaces.Default)]
	public interface IUserService
	{
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        void Create(User user);
        
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        void Update(User user);
        
        /// <summary>
        /// totalCount is an out parameter returned in the same reply as the users; the other search
        /// operation below works the same way.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        IEnumerable<User> RetrieveUsers(UserSearchCondition searchCondition, out int totalCount);
        
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        IEnumerable<User> RetrieveUsersWithWorkingRelationship(UserSearchCondition searchCondition, out int totalCount);

        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        User RetrieveUserById(Guid userId);

        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        IEnumerable<User> RetrieveUsersById(IEnumerable<Guid> userIds);

        /// <summary>
        /// Takes no arguments, so the server alone decides which user is returned.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        User RetrieveUserInformation();

        /// <summary>
        /// Has the same signature as RetrieveUserById; the two differ only in server behaviour.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        User RetrieveBasicUserById(Guid userId);
    }
}
