/*
 * Describes one folder: ParentId points to its parent and Order places it among other folders,
 * while flags record visibility, user ownership, notifications and expansion.
 */
using TalraLio.NetCommon;
using TalraLio.Services.Common;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.ServiceModel;
using System.Xml.Serialization;

namespace TalraLio.Client.API.Model
{
    public class Folder
    {
        public Guid Id { get; set; }

        public Guid ParentId { get; set; }

        public string Name { get; set; }

        public bool Visible { get; set; }

        public Guid? OwnerId { get; set; }

        public int Order { get; set; }

        public bool IsUserFolder { get; set; }

        public bool ReceiveNotifications { get; set; }

        public TalraLioFolderType FolderType { get; set; }

        public bool IsExpanded { get; set; }

        /// <summary>
        /// Two Folders are equal when their Ids match, whatever their other properties, so hash
        /// sets and dictionaries treat a renamed or moved folder as the same entry.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is Folder comparer && comparer.Id == Id;
        }
        /// <summary>
        /// Hashes only Id, which keeps equal folders in the same hash bucket.
        /// </summary>
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }
}
