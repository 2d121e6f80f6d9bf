using System;

namespace TalraLio.Rest.Client.Tasks.Models.Task
{
    /// <summary>
    /// A Reference to a specific version of the form.
    /// </summary>
    public class FormVersionReference
    {
        /// <summary>
        /// Identifier of the form.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Name of the form instance.
        /// </summary>
        public string Name { get; set; }
    }
}
