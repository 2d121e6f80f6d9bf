/*
 * Maps a form instance and roots its tree: pages hold sections, which hold control containers,
 * alongside title settings and routing rules. Rows are keyed by InstanceId rather than Id, and
 * both GetKey and GetHashCode use InstanceId.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TalraLio.Client.API.Data.Model
{
    [Serializable]
    [Table("Forms")]
    public class Form : BaseModel, IModel<Guid>
    {
        /// <summary>
        /// Id is not part of the key, so several instances can share one Id; FormPage and
        /// FormTitleSetting point at a form through InstanceId instead.
        /// </summary>
        [Column("Id", Order = 1)]
        public Guid Id { get; set; }

        [Key]
        [Column("InstanceId")]
        public Guid InstanceId { get; set; }

        [Column("ExternalFormId")]
        public Guid? ExternalFormId { get; set; }

        [Column("ExternalInstanceId")]
        public Guid? ExternalInstanceId { get; set; }

        [Column("ServiceProviderId")]
        [StringLength(50)]
        public string ServiceProviderId { get; set; }

        [Column("IsReadOnly")]
        public bool IsReadOnly { get; set; }

        [Column("Version")]
        public int Version { get; set; }

        [Column("FormName")]
        public string FormName { get; set; }

        [Column("ControlContainers")]
        public virtual ICollection<FormPage> Pages { get; set; }

        [Column("FormTitleSettings")]
        public virtual ICollection<FormTitleSetting> FormTitleSettings { get; set; }

        [Column("LockedBy")]
        public Guid? LockedBy { get; set; }

        [StringLength(50)]
        [Column("LockedByName")]
        public string LockedByName { get; set; }

        public virtual ICollection<FormRoutingRule> RoutingRules { get; set; }

        public override object[] GetKey()
        {
            return new object[] { InstanceId };
        }
        /// <summary>
        /// Hashes only InstanceId, matching GetKey; this class does not override Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return InstanceId.GetHashCode();
        }
    }
}
