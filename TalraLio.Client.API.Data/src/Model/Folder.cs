/*
 * Entity for a folder row in the Folders table, pointing to its parent through ParentId and
 * holding display state such as visibility, order, type and expansion. Tasks hang off a navigation
 * collection, and each folder has one notification-settings navigation. CompanyId is carried in
 * memory only and is never stored.
 */
using AutoMapper;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TalraLio.Client.API.Data.Model
{
    [Serializable]
    [Table("Folders")]
    public class Folder : BaseModel
    {
        [Key]
        [Column("Id")]
        public Guid Id { get; set; }

        [Column("ParentId")]
        public Guid ParentId { get; set; }

        [Column("OwnerId")]
        public Guid?  OwnerId { get; set; }

        /// <summary>
        /// StringLength(50) caps names at 50 characters during validation and sets the column
        /// length in a generated schema.
        /// </summary>
        [Column("Name")]
        [StringLength(50)]
        public string Name { get; set; }

        [Column("Visible")]
        public bool Visible { get; set; }

        [Column("UserFolder")]
        public bool IsUserFolder { get; set; }
        
        [Column("FolderOrder")]
        public int Order { get; set; }

        [Column("Type")]
        public int Type { get; set; }

        [Column("IsExpanded")]
        public bool IsExpanded { get; set; }

        public virtual FolderNotificationSettings FolderNotificationSettings { get; set; }

        [NotMapped]
        public Guid? CompanyId { get; set; }

        /// <summary>
        /// Returns the primary key values in column order, which here is only Id.
        /// </summary>
        public override object[] GetKey()
        { return new object[] { Id }; }

        public virtual ICollection<Task> Tasks { get; set; }
    }
}
