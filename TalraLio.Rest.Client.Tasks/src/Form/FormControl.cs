using System;
using System.Collections.Generic;

namespace TalraLio.Rest.Client.Tasks.Models.Form
{
    /// <summary>
    /// Represents the controls within a group.
    /// </summary>
    public class FormControl
    {
        /// <summary>
        /// Unique identifier of a control.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Unique identifier of the container (Group/Tab Group)
        /// </summary>
        public Guid ContainerId { get; set; }

        /// <summary>
        /// Unique identifier of another control. 
        /// For certain control types, this control serves as a filter.
        /// When the filter control's value changes, this control will be refreshed.
        /// </summary>
        public Guid? FilterControlId { get; set; }

        /// <summary>
        /// Unique identifier of the control from where this control's values will be sourced from.
        /// </summary>
        public Guid? SourceId { get; set; }

        /// <summary>
        /// Display name of the control.
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Type of the control.
        /// </summary>
        public FormControlType Type { get; set; }

        /// <summary>
        /// Position of the control in its container.
        /// </summary>
        public int Order { get; set; }

        /// <summary>
        /// Value to initialize the field to.
        /// For certain control types, this parameter should represent a unique string pattern to denote the source (ie. dates).
        /// </summary>
        public string DefaultValue { get; set; }

        /// <summary>
        /// Flag to determine whether this field is mandatory for completion.
        /// </summary>
        public bool IsRequired { get; set; }

        /// <summary>
        /// Flag to determine whether to hide the control in the consumer.
        /// </summary>
        public bool IsVisible { get; set; }

        /// <summary>
        /// Version of the control.
        /// </summary>
        public short Version { get; set; }

        /// <summary>
        /// Number of columns to span.
        /// </summary>
        public short Space { get; set; }

        /// <summary>
        /// The width of the control.
        /// </summary>
        public short Size { get; set; }

        /// <summary>
        /// Unique identifier of the custom control.
        /// </summary>
        public Guid? CustomControlId { get; set; }

        /// <summary>
        /// The name of the custom attribute for the non-strongly-typed controls
        /// (ie. Label, Input, Area, CustomControl)
        /// Example Name: &lt;custom-attribute&gt;.
        /// </summary>
        public string CustomAttributeName { get; set; }

        /// <summary>
        /// Collection of field settings which push functionality to controls. 
        /// </summary>
        public List<FormControlProperty> Properties { get; set; }

        /// <summary>
        /// Collection of field settings which push functionality to controls.
        /// </summary>
        public List<FormControlOption> Options { get; set; }

        /// <summary>
        /// The custom control properties.
        /// </summary>
        public FormCustomControlProperties CustomControlProperties { get; set; }
    }
}
