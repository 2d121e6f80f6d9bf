using System;
using System.ComponentModel.DataAnnotations;

namespace TalraLio.Client.API.Data.Model
{
    /// <summary>
    /// Grid column settings; the key is the pair Id and FolderType, so the same column Id can have
    /// separate settings for each folder type.
    /// </summary>
    [Serializable]
    [System.ComponentModel.DataAnnotations.Schema.Table("GridColumns")]
    public class Column : BaseModel, IColumn
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        [System.ComponentModel.DataAnnotations.Key]
        [System.ComponentModel.DataAnnotations.Schema.Column("Id", Order = 0)]
        [System.ComponentModel.DataAnnotations.Schema.ForeignKey("UserColumnPreference")]
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets the type of the folder.
        /// </summary>
        /// <value>
        /// The type of the folder.
        /// </value>
        [System.ComponentModel.DataAnnotations.Key]
        [System.ComponentModel.DataAnnotations.Schema.Column("FolderType", Order = 1)]
        [System.ComponentModel.DataAnnotations.Schema.ForeignKey("UserColumnPreference")]
        public int FolderType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [default column].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [default column]; otherwise, <c>false</c>.
        /// </value>
        [System.ComponentModel.DataAnnotations.Schema.Column("DefaultColumn")]
        public bool DefaultColumn { get; set; }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        /// <value>
        /// The width.
        /// </value>
        [System.ComponentModel.DataAnnotations.Schema.Column("DefaultWidth")]
        public int Width { get; set; }

        /// <summary>
        /// Gets or sets the type of the column.
        /// </summary>
        /// <value>
        /// The type of the column.
        /// </value>
        [System.ComponentModel.DataAnnotations.Schema.Column("ColumnType")]
        public int ColumnType { get; set; }

        /// <summary>
        /// Gets or sets the minimum width.
        /// </summary>
        /// <value>
        /// The minimum width.
        /// </value>
        [System.ComponentModel.DataAnnotations.Schema.Column("MinWidth")]
        public int MinWidth { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="Column"/> is visible.
        /// </summary>
        /// <value>
        ///   <c>true</c> if visible; otherwise, <c>false</c>.
        /// </value>
        [System.ComponentModel.DataAnnotations.Schema.Column("Visible")]
        public bool Visible { get; set; }

        /// <summary>
        /// Gets or sets the order.
        /// </summary>
        /// <value>
        /// The order.
        /// </value>
        [System.ComponentModel.DataAnnotations.Schema.Column("ColumnOrder")]
        public int Order { get; set; }

        /// <summary>
        /// Gets or sets the right.
        /// </summary>
        /// <value>
        /// The right.
        /// </value>
        [System.ComponentModel.DataAnnotations.Schema.Column("RequiredRight")]
        public Guid Right { get; set; }

        /// <summary>
        /// Gets or sets the minimum version.
        /// </summary>
        /// <value>
        /// The minimum version.
        /// </value>
        [System.ComponentModel.DataAnnotations.Schema.Column("MinimumVersion")]
        public int MinimumVersion { get; set; }

        /// <summary>
        /// Gets or sets the maximum version.
        /// </summary>
        /// <value>
        /// The maximum version.
        /// </value>
        [System.ComponentModel.DataAnnotations.Schema.Column("MaximumVersion")]
        public int MaximumVersion { get; set; }

        /// <summary>
        /// Gets or sets the product code.
        /// </summary>
        /// <value>
        /// The product code.
        /// </value>
        [System.ComponentModel.DataAnnotations.Schema.Column("ProductCode")]
        public int ProductCode { get; set; }

        /// <summary>
        /// Gets or sets the column identifier.
        /// </summary>
        /// <value>
        /// The column identifier.
        /// </value>
        [System.ComponentModel.DataAnnotations.Schema.Column("ColumnIdentifier")]
        [StringLength(50)]
        public string ColumnIdentifier { get; set; }

        /// <summary>
        /// Gets or sets the source identifier.
        /// </summary>
        /// <value>
        /// The source identifier.
        /// </value>
        [System.ComponentModel.DataAnnotations.Schema.Column("SourceIdentifier")]
        [StringLength(50)]
        public string SourceIdentifier { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        [System.ComponentModel.DataAnnotations.Schema.Column("Description")]
        public Guid Description { get; set; }

        /// <summary>
        /// Gets or sets the language text.
        /// </summary>
        /// <value>
        /// The language text.
        /// </value>
        [System.ComponentModel.DataAnnotations.Schema.ForeignKey("Id")]
        public  LanguageText LanguageText { get; set; }

        /// <summary>
        /// Foreign key to language text description.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.ForeignKey("Description")]
        public LanguageText DescriptionText { get; set; }

        /// <summary>
        /// Gets or sets the user column preference.
        /// </summary>
        /// <value>
        /// The user column preference.
        /// </value>
        public virtual UserColumnPreference UserColumnPreference { get; set; }

        /// <summary>
        /// Gets the key.
        /// </summary>
        /// <returns></returns>
        public override object[] GetKey()
        {
            // The order follows the Column Order values: Id first, then FolderType.
            return new object[] { Id , FolderType };
        }
    }
}
