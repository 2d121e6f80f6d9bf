using System;
using System.Collections.Generic;
using System.ServiceModel;

using TalraLio.Core;
using TalraLio.Services.Common.Faults;
using TalraLio.Services.Common.Model.TimeCapture;

namespace TalraLio.Services.Common.Interfaces.TimeCapture
{
    /// <summary>
    /// Defines the user service interface.
    /// </summary>
    [ServiceContract(Namespace = "http://tempuri.org/")]
    public interface IUserService
    {
        #region User Methods

        /// <summary>
        /// Finds matching users
        /// </summary>
        /// <param name="searchCondition">Search options</param>
        /// <param name="totalCount">The number of users available</param>
        /// <exception cref="ServiceFault">Thrown if an exception occurs.</exception>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        IEnumerable<UserRef> FindUsers(UserDeptSearchCondition searchCondition, out int totalCount);
        #endregion User Methods

        /// <summary>
        /// Retrieves simple user information for display purposes
        /// </summary>
        /// <param name="id">The user Id</param>
        /// <exception cref="ServiceFault">Thrown if an exception occurs.</exception>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        UserRef RetrieveBasicUser(Guid id);

        /// <summary>
        /// Creates a new user.
        /// </summary>
        /// <param name="user">The user to add.</param>
        /// <exception cref="ServiceFault">Thrown if an exception occurs.</exception>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        void CreateUser(User user);

        /// <summary>
        /// Gets the departments the user belongs to.
        /// </summary>
        /// <param name="userId">The user Id</param>
        /// <exception cref="ServiceFault">Thrown if an exception occurs.</exception>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        IEnumerable<UserDepartmentRef> GetUserDepartments(Guid userId);
    }
}
