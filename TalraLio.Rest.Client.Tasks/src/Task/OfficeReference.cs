using System;

namespace TalraLio.Rest.Client.Tasks.Models.Task
{
    /// <summary>
    /// A reference to Office.
    /// </summary>
    public class OfficeReference 
    {
        /// <summary>
        /// Identifier of the Office.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Name of the Office.
        /// </summary>
        public string Name { get; set; }
    }
}
