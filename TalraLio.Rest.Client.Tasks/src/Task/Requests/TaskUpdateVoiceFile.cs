using System;

namespace TalraLio.Rest.Client.Tasks.Models.Task.Requests
{
    /// <summary>
    /// Identifies the current voice file and the short Version to move it to.
    /// </summary>
    public class TaskUpdateVoiceFile
    {
        /// <summary>
        /// Id of the current voice file.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// The version we are changing the file to.
        /// </summary>
        public short Version{ get; set; }

        /// <summary>
        /// Length of the voice file.
        /// </summary>
        public TimeSpan? Length { get; set; }

        /// <summary>
        /// Position of the voice file.
        /// </summary>
        public TimeSpan? Position { get; set; }
    }
}
