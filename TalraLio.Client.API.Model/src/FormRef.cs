using TalraLio.Services.Common;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TalraLio.Client.API.Model
{
    /// <summary>
    /// Lightweight reference to a form instance. Form extends it with pages, title settings and
    /// routing rules.
    /// </summary>
    public class FormRef
    {
        public Guid Id { get; set; }

        public Guid InstanceId { get; set; }

        public string FormName { get; set; }

        /// <summary>
        /// Null means nobody holds the lock. LockedByName gives the display name that goes with a
        /// non-null value.
        /// </summary>
        public Guid? LockedBy { get; set; }

        public string LockedByName { get; set; }

        public int Version { get; set; }

        public bool IsReadOnly { get; set; }
        /// <summary>
        /// Set only if the form VersionID already exists in DB
        /// </summary>
        public string ServiceProviderId { get; set; }
        /// <summary>
        /// Id of the external Form
        /// </summary>
        public Guid? ExternalFormId { get; set; }
    }
}
