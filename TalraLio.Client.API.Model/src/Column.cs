/*
 * Describes one column of a folder view: its name, order, widths, sort and grouping settings,
 * visibility, type, property name and a Right Guid. Clone produces a separate Column, so its
 * settings can be changed without touching the source.
 */
using TalraLio.Client.API.Model.Constants;
using TalraLio.NetCommon;
using TalraLio.Services.Common;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace TalraLio.Client.API.Model
{
    public class Column : ICloneable
    {
        public Guid Id { get; set; }

        public TalraLioFolderType FolderType { get; set; }

        public string ColumnName { get; set; }

        public string Description { get; set; }

        public int Order { get; set; }

        public int DefaultWidth { get; set; }

        public int MinWidth { get; set; }

        public int SortOrder { get; set; }

        public ColumnSortDirection SortDirection { get; set; }

        public TalraLioColumnType ColumnType { get; set; }

        public bool Visible { get; set; }

        public bool DefaultColumn { get; set; }

        public bool CustomAttributeColumn { get; set; }

        public string PropertyName { get; set; }

        public int GroupOrder { get; set; }

        public Guid Right { get; set; }

        /// <summary>
        /// Builds a new Column by copying each of the sixteen properties one by one. The result is
        /// typed as object to satisfy ICloneable, so callers must cast it back to Column. A
        /// property added to the class must also be copied here, or clones will hold that
        /// property's default.
        /// </summary>
        public object Clone()
        {
            return new Column
            {
                Id = this.Id,
                FolderType = this.FolderType,
                ColumnName = this.ColumnName,
                Description = this.Description,
                Order = this.Order,
                DefaultWidth = this.DefaultWidth,
                MinWidth = this.MinWidth,
                SortOrder = this.SortOrder,
                SortDirection = this.SortDirection,
                ColumnType = this.ColumnType,
                Visible = this.Visible,
                DefaultColumn = this.DefaultColumn,
                CustomAttributeColumn = this.CustomAttributeColumn,
                PropertyName = this.PropertyName,
                GroupOrder = this.GroupOrder,
                Right = this.Right,
            };
        }
    }
}
