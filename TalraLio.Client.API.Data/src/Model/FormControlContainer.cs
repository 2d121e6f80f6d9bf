using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TalraLio.Client.API.Data.Model
{
    /// <summary>
    /// Represents a FormControlContainer that holds controls on the customer sections form
    /// </summary>
    [Serializable]
    [Table(@"FormControlContainers")]
    public class FormControlContainer:BaseModel
    {
        /// <summary>
        /// The guid for this form control container
        /// </summary>
        [Key, Column(@"Id")]
        public Guid Id { get; set; }

        /// <summary>
        /// The guid for the section
        /// </summary>
        [Column(@"SectionId")]
        public Guid SectionId { get; set; }

        /// <summary>
        /// The container type
        /// </summary>
        [Column(@"Type")]
        public int Type { get; set; }

        /// <summary>
        /// The container version
        /// </summary>
        [Column(@"Version")]
        public Int16 Version { get; set; }

        /// <summary>
        /// Nav property, the controls on the container
        /// </summary>
        public virtual ICollection<FormControl> Controls { get; set; }

        /// <summary>
        /// Nav property, the properties on the container
        /// </summary>
        public virtual ICollection<ControlContainerProperty> Properties { get; set; }

        /// <inheritdoc />
        public override object[] GetKey() { return new object[] { Id }; }
    }
}
