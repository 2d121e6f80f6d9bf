using System;
using System.Collections.Generic;
using System.ServiceModel;

using TalraLio.Services.Common.Faults;
using TalraLio.Services.Common.Model.TimeCapture;

namespace TalraLio.Services.Common.Interfaces.TimeCapture
{
    /// <summary>
    /// Defines the interface for the job scheduliung service.
    /// </summary>
    [ServiceContract(Namespace = "http://tempuri.org/")]
    public interface IJobScheduleService
    {
        /// <summary>
        /// Gets all the jobs which need to run at the current server time.
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        IEnumerable<JobSchedule> GetJobs();

        /// <summary>
        /// Runs the job with the specifed id at the specified time.
        /// </summary>
        /// <param name="jobId">Id of the job to run.</param>
        /// <param name="scheduledTime">Schedule time of the job.</param>
        [OperationContract(IsOneWay = true)]
        void Run(int jobId, DateTimeOffset scheduledTime);

        /// <summary>
        /// Updates any jobs which has failed, recording stack-trace etc.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void UpdateFailedJobs();
    }
}
