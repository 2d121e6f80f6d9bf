/*
 * Data contract for a scheduled job: its identity, an enabled flag, run frequency, target
 * procedure and status, plus the timestamps and result of its last run and its next run time.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.TimeCapture
{
    [DataContract]
    public class JobSchedule
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public bool Enabled { get; set; }

        [DataMember]
        public TimeSpan Frequency { get; set; }

        [DataMember]
        public string TargetProcedure { get; set; }

        [DataMember]
        public JobScheduleStatus Status { get; set; }

        /// <summary>
        /// These last-run values are nullable and can be null, for example for a job that has not
        /// yet run; NextRunTime is never null.
        /// </summary>
        [DataMember]
        public DateTimeOffset? LastUpdatedTime { get; set; }

        [DataMember]
        public DateTimeOffset? LastRunTime { get; set; }

        [DataMember]
        public TimeSpan? LastRunDuration { get; set; }

        [DataMember]
        public string LastRunResult { get; set; }

        [DataMember]
        public DateTimeOffset NextRunTime { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
