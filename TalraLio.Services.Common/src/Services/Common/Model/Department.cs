using System;

namespace TalraLio.Services.Common.Model
{
    /// <summary>
    /// No DataContract attribute, so the serializer includes every public property by default.
    /// </summary>
    public class Department
    {
        /// <summary>
        /// Unique identifying GUID for this Department
        /// </summary>
        public Guid Id { get; set; }
        /// <summary>
        /// The name of the department
        /// </summary>
        public string Name { get; set; }
    }
}
