using System;
using System.Collections.Generic;
using System.ServiceModel;

using TalraLio.Services.Common.Faults;
using TalraLio.Services.Common.Model.TimeCapture;

namespace TalraLio.Services.Common.Interfaces.TimeCapture
{
    /// <summary>
    /// Defines the interface which provides information about office utilisation.
    /// </summary>
    [ServiceContract(Namespace = "http://tempuri.org/")]
    public interface IUtilisationReportingService
    {
        /// <summary>
        /// Gets hourly department utilisation.
        /// </summary>
        /// <param name="pageIndex">The index of the page to start retrieving record from</param>
        /// <param name="pageSize">The number of departments to retrieve</param>
        /// <param name="totalCount">The total number of departments we could have returned</param>
        /// <param name="lastUpdated">Date and time the view details below where last updated</param>
        /// <returns>A list of department utilisations.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        IEnumerable<DepartmentUtilisation> GetHourlyDepartmentUtilisation(int pageIndex, int pageSize, out int totalCount, out DateTimeOffset? lastUpdated);

        /// <summary>
        /// Gets daily department utilisation for the supplied days back.
        /// </summary>        
        /// <param name="days">The number of days back to view utilisation stats from.</param>
        /// <param name="pageIndex">The index of the page to start retrieving record from</param>
        /// <param name="pageSize">The number of departments to retrieve</param>
        /// <param name="totalCount">The total number of departments we could have returned</param>
        /// <param name="lastUpdated">Date and time the view details below where last updated</param>
        /// <returns>A list of department utilisations.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        IEnumerable<DepartmentUtilisation> GetDailyDepartmentUtilisation(int days, int pageIndex, int pageSize, out int totalCount, out DateTimeOffset? lastUpdated);

        /// <summary>
        /// Gets hourly utilisation for users within the specificied department.
        /// </summary>
        /// <param name="departmentId">The department to get users for.</param>
        /// <param name="pageIndex">The index of the page to start retrieving record from</param>
        /// <param name="pageSize">The number of departments to retrieve</param>
        /// <param name="totalCount">The total number of users we could have returned</param>
        /// <param name="lastUpdated">Date and time the view details below where last updated</param>
        /// <returns>A list of users and their utilisation.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        IEnumerable<UserUtilisation> GetHourlyUserUtilisationForDepartment(Guid departmentId, int pageIndex, int pageSize, out int totalCount, out DateTimeOffset? lastUpdated);

        /// <summary>
        /// Gets daily utilisation for users within the specificied department.
        /// </summary>
        /// <param name="departmentId">The department to get users for.</param>
        /// <param name="days">The number of days back to view utilisation stats from.</param>
        /// <param name="pageIndex">The index of the page to start retrieving record from</param>
        /// <param name="pageSize">The number of departments to retrieve</param>
        /// <param name="totalCount">The total number of users we could have returned</param>
        /// <param name="lastUpdated">Date and time the view details below where last updated</param>
        /// <returns>A list of users and their utilisation.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        IEnumerable<UserUtilisation> GetDailyUserUtilisationForDepartment(Guid departmentId, int days, int pageIndex, int pageSize, out int totalCount, out DateTimeOffset? lastUpdated);
    }
}
