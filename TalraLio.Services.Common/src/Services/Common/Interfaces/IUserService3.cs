/*
 * Declares the third user contract, on the Namespaces.TalraLio namespace and built on the v2 User
 * model. It covers create, read, update, delete, unlock, search with a total count, and a password
 * change.
 */
using TalraLio.Services.Common.Faults;
using TalraLio.Services.Common.Model;
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TalraLio.Services.Common.Model.Search;
using TalraLio.Services.Common.Model.v2;

using User = TalraLio.Services.Common.Model.v2.User;

namespace TalraLio.Services.Common.Interfaces
{
    [ServiceContract(Namespace = Namespaces.TalraLio)]
    public interface IUserService3
    {
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        User Create(User user);

        /// <summary>
        /// userId is nullable, so the contract allows a call with no id.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        User GetUser(Guid? userId);
        
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        void Update(User user);
        
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        void Delete(Guid userId);
        
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        void Unlock(Guid userId);
        
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        IEnumerable<User> GetUsers(UserSearchParams searchParameters, out int total);

        /// <summary>
        /// Takes only the new password and no user id, so the server decides which user it applies
        /// to.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        void UpdatePassword(string newPassword);
    }
}
