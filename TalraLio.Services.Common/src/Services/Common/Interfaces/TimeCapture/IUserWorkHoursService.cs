using System;
using System.Collections.Generic;
using System.ServiceModel;

using TalraLio.Services.Common.Faults;
using TalraLio.Services.Common.Model.TimeCapture;

namespace TalraLio.Services.Common.Interfaces.TimeCapture
{
    /// <summary>
    /// Defines the user work hours service interface.
    /// </summary>
    [ServiceContract(Namespace = "http://tempuri.org/")]
    public interface IUserWorkHoursService
    {
        /// <summary>
        /// Gets the Work hours entered for the user between the specified dates.
        /// </summary>
        /// <exception cref="ServiceFault">Thrown if an exception occurs.</exception>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        IEnumerable<UserWorkHours> GetWorkHoursForUser(Guid userId, DateTimeOffset startDate, DateTimeOffset endDate);

        /// <summary>
        /// Adds the work hours.
        /// </summary>
        /// <exception cref="ServiceFault">Thrown if an exception occurs.</exception>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        UserWorkHours AddUserWorkHours(UserWorkHours userWorkHours);

        /// <summary>
        /// Updates the work hours.
        /// </summary>
        /// <exception cref="ServiceFault">Thrown if an exception occurs.</exception>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        UserWorkHours UpdateUserWorkHours(UserWorkHours userWorkHours);

        /// <summary>
        /// Gets the missing work hours in a user's timezone.  
        /// </summary>
        /// <exception cref="ServiceFault">Thrown if an exception occurs.</exception>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        IEnumerable<DateTimeOffset> GetMisingWorkHoursForUserWithTimeZone(Guid userId, DateTimeOffset startDate, DateTimeOffset endDate, string timeZone);

    }
}
