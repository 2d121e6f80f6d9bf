using System;

namespace TalraLio.Rest.Client.Tasks.Models.Task.Requests
{
    /// <summary>
    /// Version is a short, so it must stay within 32767.
    /// </summary>
    public class TaskUpdateFile
    {
        /// <summary>
        /// Id of the file to update.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Display name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Version to set against the file.
        /// This will increment the version against the original file.
        /// </summary>
        public short Version { get; set; }
    }
}
