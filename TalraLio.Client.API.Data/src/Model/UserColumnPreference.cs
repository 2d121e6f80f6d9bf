using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TalraLio.Client.API.Data.Model
{
    /// <summary>
    /// Represents a specific column state for the specyfied user 
    /// </summary>
    public class UserColumnPreference : BaseModel, IColumn
    {
        /// <summary>
        /// Store a string so we know that it exists i.e. an icon column
        /// </summary>
        [Key, Column(@"Id", Order = 0), ForeignKey("Column")]
        public Guid Id { get; set; }

        /// <summary>
        /// Specifies the folder type that the column is associated with
        /// EnumText.FolderType
        /// Both the Id and folderType act as a key for a user preference entry
        /// </summary>
        [Key, Column(@"FolderType", Order = 1), ForeignKey("Column")]
        public int FolderType { get; set; }

        /// <summary>
        /// The width of the column
        /// </summary>
        [Column(@"DefaultWidth")]
        public int Width { get; set; }

        /// <summary>
        /// Determines if a column is visible
        /// </summary>
        [Column(@"Visible")]
        public bool Visible { get; set; }

        /// <summary>
        /// The order that the folder column will appear in the grid
        /// When a column is drop on the columns, all other folders will be sent
        /// </summary>
        [Column(@"ColumnOrder")]
        public int Order { get; set; }

        /// <summary>
        /// Can be '1' for ascending, '2' for descending 
        /// This must work in conjunction with the sortOrder column which works from 1 upwards so that multiple sorting can be applied
        /// </summary>
        [Column(@"SortOrder")]
        public int SortOrder { get; set; }

        /// <summary>
        /// Can be '1' for ascending, '2' for descending 
        /// This must work in conjunction with the sortOrder column which works from 1 upwards so that multiple sorting can be applied
        /// </summary>
        [Column(@"SortDirection")]
        public int SortDirection { get; set; }

        /// <summary>
        /// The order in which grouping will be applied on the column
        /// </summary>
        [Column(@"GroupOrder")]
        public int GroupOrder { get; set; }

        /// <summary>
        /// Navigation property - the associated column definition
        /// </summary>
        public virtual Column Column { get; set; }

        /// <summary>
        /// Defines the unique key
        /// </summary>
        /// <returns></returns>
        public override object[] GetKey() { return new object[] { Id, FolderType }; }
    }
}
