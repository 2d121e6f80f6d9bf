/*
 * Join entity linking a task to a folder in the FolderObjects table, keyed on the pair of ObjectId
 * and FolderId. Equality and hashing use only that pair. Two instances for the same task and
 * folder therefore count as one in sets and dictionaries, whatever their navigation properties
 * hold.
 */
using AutoMapper;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TalraLio.Client.API.Data.Model
{
    [Serializable]
    [Table("FolderObjects")]
    public class FolderObject : BaseModel
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        [Key]
        [Column("ObjectId", Order = 0)]
        public Guid ObjectId { get; set; }

        [ForeignKey("ObjectId")]
        public Task Task { get; set; }
        #endregion

        /// <summary>
        /// Gets or sets the FolderId.
        /// </summary>
        [Key]
        [Column("FolderId", Order = 1)]
        public Guid FolderId { get; set; }
        #region Public Properties

        [ForeignKey("FolderId")]
        public Folder Folder { get; set; }

        #endregion
        #region Public Methods

        /// <summary>
        /// Determine Hash Code
        /// </summary>
        public override int GetHashCode()
        {
            // XOR of the two key hashes, matching Equals, which compares only these two fields.
            // XOR ignores order, so swapped ids share a hash, but Equals still tells them apart.
            return ObjectId.GetHashCode() ^ FolderId.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            var folderObject = obj as FolderObject;
            return ((folderObject != null) && (ObjectId == folderObject.ObjectId) && (FolderId == folderObject.FolderId));
        }

        /// <summary>
        /// The key order matches the Column Order attributes: ObjectId first, then FolderId.
        /// </summary>
        public override object[] GetKey()
        { return new object[] { ObjectId, FolderId }; }

        #endregion
    }
}
