/*
 * Holds a per-folder flag for receiving notifications, keyed by the folder's own Id; with no Table
 * attribute, the table name comes from Entity Framework's naming convention.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using TalraLio.Client.API.Data;

namespace TalraLio.Client.API.Data.Model
{
    public class FolderNotificationSettings : BaseModel
    {
        /// <summary>
        /// Id is both primary key and foreign key to Folder, so each folder has at most one
        /// settings row.
        /// </summary>
        [Key]
        [ForeignKey(nameof(Folder))]
        public Guid Id { get; set; }

        [Column("ReceiveNotifications")]
        public bool ReceiveNotifications { get; set; }

        [ForeignKey(nameof(Id))]
        public virtual Folder Folder { get; set; }

        public override object[] GetKey()
        {
            return new object[] { Id };
        }
    }
}
