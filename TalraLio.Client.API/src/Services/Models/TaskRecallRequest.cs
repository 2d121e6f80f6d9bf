using System;

namespace TalraLio.Client.API.Services.Models
{
    /// <summary>
    /// Holds a task recall: the task, the recording length and the ETag.
    /// </summary>
    public class TaskRecallRequest
    {
        public Guid TaskId { get; set; } 
        public int RecordingLength { get; set; } 
        public string ETag { get; set; }
        
        /// <summary>
        /// RecordingLength counts tenths of a second, so 25 gives 2.5 seconds.
        /// </summary>
        public TimeSpan GetRecordingTimeSpan() => TimeSpan.FromMilliseconds(RecordingLength * 100d);
    }
}
