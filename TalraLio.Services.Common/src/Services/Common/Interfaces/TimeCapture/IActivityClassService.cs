using System;
using System.Collections.Generic;
using System.ServiceModel;

using TalraLio.Core;
using TalraLio.Services.Common.Faults;
using TalraLio.Services.Common.Model.TimeCapture;

namespace TalraLio.Services.Common.Interfaces.TimeCapture
{
    /// <summary>
    /// Defines the class service interface.
    /// </summary>
    [ServiceContract(Namespace = "http://tempuri.org/")]
    public interface IActivityClassService
    {
        /// <summary>
        /// Finds all the classes in the database
        /// </summary>
        /// <param name="searchCondition">Search options</param>
        /// <param name="totalCount">The number of classes available</param>
        /// <exception cref="ServiceFault">Thrown if an exception occurs.</exception>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        IEnumerable<ActivityClass> FindClasses(SearchCondition searchCondition, out int totalCount);

        /// <summary>
        /// Finds all the classes in the database for the specified user Id.
        /// </summary>
        /// <param name="searchCondition">Search options</param>
        /// <param name="userId">The user to search classes for</param>
        /// <param name="totalCount">The number of classes available</param>
        /// <exception cref="ServiceFault">Thrown if an exception occurs.</exception>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        IEnumerable<ActivityClass> FindClassesForUser(SearchCondition searchCondition, Guid userId, out int totalCount);
    }
}
