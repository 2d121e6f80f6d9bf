using System;

namespace TalraLio.Rest.Client.Tasks.Models.Task.Responses
{
    /// <summary>
    /// Length and Position are non-nullable here, so a missing value reads as zero.
    /// </summary>
    public class TaskReferenceVoiceFileReference
    {
        /// <summary>
        /// Length of the audio file.
        /// </summary>
        public TimeSpan Length { get; set; }

        /// <summary>
        /// Position of the recorder of the audio file.
        /// </summary>
        public TimeSpan Position { get; set; }
    }
}
