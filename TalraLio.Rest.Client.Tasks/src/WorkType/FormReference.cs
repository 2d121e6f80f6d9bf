using System;

namespace TalraLio.Rest.Client.Tasks.Models.WorkType
{
    /// <summary>
    /// A reference to the Form.
    /// </summary>
    public class FormReference
    {
        /// <summary>
        /// ID of the form.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Name of the form.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Instance ID of the form.
        /// </summary>
        public Guid InstanceId { get; set; }
    }
}
