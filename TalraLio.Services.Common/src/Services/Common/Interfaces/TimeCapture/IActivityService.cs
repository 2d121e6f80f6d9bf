using System;
using System.Collections.Generic;
using System.ServiceModel;

using TalraLio.Core;
using TalraLio.Services.Common.Faults;
using TalraLio.Services.Common.Model.TimeCapture;

namespace TalraLio.Services.Common.Interfaces.TimeCapture
{
    /// <summary>
    /// Defines the activity service interface.
    /// </summary>
    [ServiceContract(Namespace = "http://tempuri.org/")]
    public interface IActivityService
    {                
        #region Activity Methods

        /// <summary>
        /// Adds a new activity to the server.
        /// </summary>
        /// <param name="activity">An <see cref="Activity"/> object.</param>
        /// <exception cref="ServiceFault">Thrown if an exception occurs.</exception>
        /// <remarks>Introduced in 3.3.0.0 for disconnected client functionailty</remarks>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Activity AddActivity(Activity activity);

        /// <summary>
        /// Updates the existing activity on the server.
        /// </summary>
        /// <param name="activity">An <see cref="Activity"/> object.</param>
        /// <exception cref="ServiceFault">Thrown if an exception occurs.</exception>
        /// <remarks>Introduced in 3.3.0.0 for disconnected client functionailty</remarks>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Activity UpdateActivity(Activity activity);

        /// <summary>
        /// Retrieves all activities between the supplied date-time arguments.
        /// </summary>
        /// <param name="fromDateTime">The date and time in the range to get activities from.</param>
        /// <param name="toDateTime">The date and time in the range to get activities to.</param>
        /// <param name="pageSize">The number of activities to retrieve</param>
        /// <param name="pageIndex">The index of the page to start retrieving record from</param>
        /// <param name="totalCount">The total number of activities we could have returned</param>
        /// <exception cref="ServiceFault">Thrown if an exception occurs.</exception>
        /// <remarks>Introduced in 3.3.0.0 for disconnected client functionailty</remarks>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        IEnumerable<Activity> GetActivities(DateTimeOffset fromDateTime, DateTimeOffset toDateTime, int pageIndex, int pageSize, out int totalCount);

        /// <summary>
        /// Retrieves all activities for the supplied userId between the supplied date-time arguments.
        /// </summary>
        /// <param name="userId">The id of the user to return activities for</param>
        /// <param name="fromDateTime">The date and time in the range to get activities from.</param>
        /// <param name="toDateTime">The date and time in the range to get activities to.</param>
        /// <param name="pageSize">The number of activities to retrieve</param>
        /// <param name="pageIndex">The index of the page to start retrieving record from</param>
        /// <param name="totalCount">The total number of activities we could have returned</param>
        /// <exception cref="ServiceFault">Thrown if an exception occurs.</exception>
        /// <remarks>Introduced in 3.3.0.0 for disconnected client functionailty</remarks>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        IEnumerable<Activity> GetActivitiesForUser(Guid userId, DateTimeOffset fromDateTime, DateTimeOffset toDateTime, int pageIndex, int pageSize, out int totalCount);

        /// <summary>
        /// Retrieves all activities for the supplied task reference.
        /// </summary>
        /// <param name="referenceId">The task reference to get activities for</param>        
        /// <param name="pageSize">The number of activities to retrieve</param>
        /// <param name="pageIndex">The index of the page to start retrieving record from</param>
        /// <param name="totalCount">The total number of activities we could have returned</param>
        /// <exception cref="ServiceFault">Thrown if an exception occurs.</exception>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        IEnumerable<Activity> GetActivitiesFromTaskId(string referenceId, int pageIndex, int pageSize, out int totalCount);


        /// <summary>
        /// Finds tasks based on the task reference supplied
        /// </summary>
        /// <param name="referenceId">The task reference to search for.</param>
        /// <exception cref="ServiceFault">Thrown if an exception occurs.</exception>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        TaskRef FindTask(string referenceId);

        /// <summary>
        /// Finds tasks based on the task reference supplied accessible by the specified userId
        /// </summary>
        /// <param name="referenceId">The task reference to search for.</param>
        /// <param name="userId">The id of the user to get tasks for.</param>
        /// <exception cref="ServiceFault">Thrown if an exception occurs.</exception>
        /// <remarks>
        /// Note that this means the task must be assigned to the user or a department the user belongs to,
        /// unlike the search implementation on <see cref="ITaskService"/> which allows tasks assigned to the
        /// user, or departments the user belongs to, or the wider firm.
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        TaskRef FindTaskForUser(string referenceId, Guid userId);



        
        /// <summary>
        /// Finds all departments based upon the supplied search condition.
        /// </summary>
        /// <param name="searchCondition">Search options</param>
        /// <param name="totalCount">The number of departments available</param>
        /// <exception cref="ServiceFault">Thrown if an exception occurs.</exception>
        /// <remarks>Introduced in 3.3.0.0 for disconnected client functionailty</remarks>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        IEnumerable<DepartmentRef> FindDepartments(DeptSearchCondition searchCondition, out int totalCount);

        /// <summary>
        /// Finds all departments the supplied user belongs to based upon the supplied search condition.
        /// </summary>
        /// <param name="searchCondition">Search options</param>
        /// <param name="userId">The user to search departments for</param>
        /// <param name="totalCount">The number of departments available</param>
        /// <exception cref="ServiceFault">Thrown if an exception occurs.</exception>
        /// <remarks>Introduced in 3.3.0.0 for disconnected client functionailty</remarks>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        IEnumerable<DepartmentRef> FindDepartmentsForUser(DeptSearchCondition searchCondition, Guid userId, out int totalCount);

        /// <summary>
        /// Finds all departments associated with utilisation.
        /// </summary>
        /// <param name="searchCondition">Search options</param>
        /// <param name="totalCount">The number of departments available.</param>
        /// <exception cref="ServiceFault">
        /// Thrown if an exception occurs.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        IEnumerable<DepartmentRef> FindDepartmentsForUtilisation(SearchCondition searchCondition, out int totalCount);

        /// <summary>
        /// Gets the department with the specified identifier.
        /// </summary>
        /// <param name="id">The id of the department.</param>
        /// <returns>The department with the specified identifier.</returns>
        /// <exception cref="ServiceFault">
        /// Thrown if an exception occurs.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        DepartmentRef GetDepartment(Guid id);

        #endregion Activity Methods
    }
}
