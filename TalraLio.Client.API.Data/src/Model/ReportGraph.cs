/*
 * Entity for a report graph with a name, a graph type code and its views. Each view points back
 * through GraphView.ReportId.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TalraLio.Client.API.Data.Model
{
    public class ReportGraph : BaseModel
    {
        [Key, Column("Id", Order = 0)]
        public Guid Id { get; set; }

        [Column("Name")]
        public string Name { get; set; }

        [Column("GraphType")]
        public int GraphType { get; set; }

        public virtual ICollection<GraphView> Views { get; set; }

        public override object[] GetKey()
        { return new object[] { Id }; }

        /// <summary>
        /// The hash uses only Id, the single key column.
        /// </summary>
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }
}
