using System;
using System.Collections.Generic;
using System.ServiceModel;

using TalraLio.Services.Common.Faults;
using TalraLio.Services.Common.Model.TimeCapture.Sync;

namespace TalraLio.Services.Common.Interfaces.TimeCapture
{
    /// <summary>
    /// Defines the underlying synchronisation functionality of the service layer.
    /// </summary>
    [ServiceContract(Namespace = "http://tempuri.org/")]
    public interface ISynchroniseService
    {
        #region Synchronisation Methods

        /// <summary>
        /// Adds the specified activity to the database
        /// </summary>
        /// <param name="activity">The activity to add.</param>
        /// <param name="syncData">The synchronisation data.</param>
        /// <exception cref="ServiceFault">Thrown if an exception occurs.</exception>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        void AddActivity(Activity activity, SyncData syncData);

        /// <summary>
        /// Adds or updates the specified department to the database
        /// </summary>
        /// <param name="departments">The departments to add.</param>
        /// <param name="syncData">The synchronisation data.</param>
        /// <exception cref="ServiceFault">Thrown if an exception occurs.</exception>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        void AddOrUpdateDepartments(IEnumerable<Department> departments, SyncData syncData);

        /// <summary>
        /// Adds or updates the specified tasks to the database
        /// </summary>
        /// <param name="tasks">The tasks to add.</param>
        /// <param name="syncData">The synchronisation data.</param>
        /// <exception cref="ServiceFault">Thrown if an exception occurs.</exception>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        void AddOrUpdateTasks(IEnumerable<Task> tasks, SyncData syncData);

        /// <summary>
        /// Adds or updates the department user permissions to the database
        /// </summary>
        /// <param name="addPermissions">The user permissions to add.</param>
        /// <param name="removePermissions">The user permissions to remove.</param>
        /// <param name="syncData">The synchronisation data.</param>
        /// <exception cref="ServiceFault">Thrown if an exception occurs.</exception>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        void UpdateUserPermissions(IEnumerable<UserPermission> addPermissions, IEnumerable<UserPermission> removePermissions, SyncData syncData);

        /// <summary>
        /// Adds or updates the specified users to the database
        /// </summary>
        /// <param name="users">The users to add.</param>
        /// <param name="syncData">The synchronisation data.</param>
        /// <exception cref="ServiceFault">Thrown if an exception occurs.</exception>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        void AddOrUpdateUsers(IEnumerable<User> users, SyncData syncData);

        /// <summary>
        /// Adds or updates the specified user departments to the database
        /// </summary>
        /// <param name="userDepts">The user departments to add.</param>
        /// <param name="syncData">The synchronisation data.</param>
        /// <exception cref="ServiceFault">Thrown if an exception occurs.</exception>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        void AddOrUpdateUserDepts(IEnumerable<UserDepartment> userDepts, SyncData syncData);

        /// <summary>
        /// Adds or updates the specified offices to the database
        /// </summary>
        /// <param name="offices">The offices to add.</param>
        /// <param name="syncData">The synchronisation data.</param>
        /// <exception cref="ServiceFault">Thrown if an exception occurs.</exception>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        void AddOrUpdateOffices(IEnumerable<Office> offices, SyncData syncData);

        /// <summary>
        /// Gets the last sync data the server stored for the current data source.
        /// </summary>
        /// <param name="sourceId">The identifier of the data source.</param>
        /// <returns>The data the server has stored for the data source for the last synchronisation between compositions.</returns>
        /// <exception cref="ServiceFault">Thrown if an exception occurs.</exception>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        SyncData GetSyncData(Guid sourceId);

        /// <summary>
        /// Stores the sync data the server uses for the current data source.
        /// </summary>
        /// <param name="syncData">The data to store for use with the current data source.</param>
        /// <exception cref="ServiceFault">Thrown if an exception occurs.</exception>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        void AddOrUpdateSyncData(SyncData syncData);

        /// <summary>
        /// Adds the specified activity class to the database
        /// </summary>
        /// <param name="activityClass">The activity class to add.</param>
        /// <exception cref="ServiceFault">Thrown if an exception occurs.</exception>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        long AddActivityClass(ActivityClass activityClass);

        /// <summary>
        /// Adds or updates the specified activity class to the database
        /// </summary>
        /// <param name="activityClass">The activity class to add or update.</param>
        /// <param name="syncData">The synchronisation data.</param>
        /// <exception cref="ServiceFault">Thrown if an exception occurs.</exception>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        void AddOrUpdateActivityClasses(IEnumerable<ActivityClass> activityClass, SyncData syncData);

        /// <summary>
        /// Gets the list of activity classes from the database associated with the TalraLio system.
        /// </summary>
        /// <returns>A list of activity classes.</returns>
        /// <exception cref="ServiceFault">Thrown if an exception occurs.</exception>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        IEnumerable<ActivityClass> GetActivityClasses();

        /// <summary>
        /// Gets the specified task.
        /// </summary>
        /// <param name="taskId">The id of the of the task to get.</param>
        /// <returns>The requested task.</returns>
        /// <exception cref="ServiceFault">Thrown if an exception occurs.</exception>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Task GetTask(Guid taskId);

        /// <summary>
        /// Updates the specified conflict.
        /// </summary>
        /// <param name="conflictId">The id of the conflict to update.</param>
        /// <param name="state">The new state of the conflict.</param>
        /// <exception cref="ServiceFault">Thrown if an exception occurs.</exception>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        void UpdateConflict(long conflictId, int state);

        /// <summary>
        /// Gets the next conflict which needs to be handled by the server.
        /// </summary>
        /// <exception cref="ServiceFault">Thrown if an exception occurs.</exception>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Model.TimeCapture.ActivityConflict GetNextConflict();

        /// <summary>
        /// Adds or updates the specified shifts to the database
        /// </summary>
        /// <param name="shifts">The shifts to add.</param>
        /// <param name="syncData">The synchronisation data.</param>
        /// <exception cref="ServiceFault">Thrown if an exception occurs.</exception>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        void AddOrUpdateShifts(IEnumerable<Shift> shifts, SyncData syncData);

        /// <summary>
        /// Adds or updates the specified shift hours to the database
        /// </summary>
        /// <param name="shiftHours">The shift hours to add.</param>
        /// <param name="syncData">The synchronisation data.</param>
        /// <exception cref="ServiceFault">Thrown if an exception occurs.</exception>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        void AddOrUpdateShiftHours(IEnumerable<ShiftHour> shiftHours, SyncData syncData);
        #endregion
    }
}
