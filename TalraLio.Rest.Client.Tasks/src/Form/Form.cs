using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Rest.Client.Tasks.Models.Form
{
    /// <summary>
    /// A blueprint definition for how to display a form, with all its pages, groups and controls.
    /// </summary>
    public class Form
    {
        /// <summary>
        /// A flag indicating whether the form has been deleted
        /// </summary>
        public bool IsDeleted { get; set; }

        /// <summary>
        /// Identifier of the form.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Unique identifier for this specific version of this form.
        /// </summary>
        public Guid InstanceId { get; set; }

        /// <summary>
        /// Identifier of the form, as used in the external system. Null if not from an external system.
        /// </summary>
        public Guid? ExternalFormId { get; set; }
        
        /// <summary>
        /// Unique identifier for this instance of the form, as stored in the external system.
        /// </summary>
        public Guid? ExternalInstanceId { get; set; }

        /// <summary>
        /// Flag to show whether this form has been returned to you as read only because someone else has this form open
        /// </summary>
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Version of the form.
        /// </summary>
        public int Version { get; set; }

        /// <summary>
        /// Display name of the form version.
        /// </summary>
        public string FormName { get; set; }

        /// <summary>
        /// Collection of pages.
        /// </summary>
        public List<FormPage> Pages { get; set; }

        /// <summary>
        /// Collection of Task Title Settings which determines how the title will be generated.
        /// </summary>
        public List<FormTitleSetting> FormTitleSettings { get; set; }

        /// <summary>
        /// Collection of form routing rules which are checked to the task against at Save Task or Submit Task.
        /// </summary>
        public List<FormRoutingRule> RoutingRules { get; set; }
        /// <summary>
        /// Details of the lock on the form.
        /// </summary>
        public FormLock FormLock { get; set; }
    }
}
