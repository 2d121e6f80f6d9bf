using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TalraLio.Client.API.Data.Model
{
    /// <summary>
    /// Represents a custom attribute value that has been stored against a task. This is typically used in conjunction with
    /// templates or when applying rulesets
    /// <remarks>Refer to property attribute template name</remarks>
    /// </summary>
    [Serializable]
    [Table(@"TaskCustomAttributes")]
    public class TaskCustomAttribute : IModel
    {
        /// <summary>
        /// Foreign key to relation this custom attribute to a task
        /// </summary>
        [Key, Required, ForeignKey("Task")]
        [Column(@"TaskId", Order = 1)]
        public Guid TaskId { get; set; }

        /// <summary>
        /// The attribute name that the value will be stored against
        /// i.e. attribute1 (representing the magic tag) containing value [FIRSTNAME]
        /// </summary>
        [Key, StringLength(50)]
        [Column(@"Name", Order = 2)]
        public string Name { get; set; }

        /// <summary>
        /// The attribute value that will subsequently replace the attribute name i.e. attribute1 value
        /// or in the case of document manager templates, the full text body
        /// </summary>
        [Column(@"Value"), StringLength(1024)]
        public string Value { get; set; }

        /// <summary>
        /// Navigation Property - Linking to associated task
        /// </summary>
        public virtual Task Task { get; set; }

        /// <summary>
        /// Defines the unique key
        /// </summary>
        /// <returns></returns>
        public object[] GetKey() { return new object[] { TaskId, Name }; }

        #region NOT MAPPED METHODS FOR DATA ADAPTER
        /// <summary>
        /// Not mapped, so no column exists for it, and it always returns false. Through this
        /// property a custom attribute is never reported as deleted.
        /// </summary>
        [NotMapped]
        public bool Deleted => false;
        #endregion
    }
}
