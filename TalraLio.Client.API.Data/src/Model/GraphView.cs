/*
 * Entity for one view of a report graph, with a name, display order, content type, total and its
 * list of graph items. It is keyed on the pair of its own Id and the owning ReportId. Equality and
 * hashing use exactly that pair, so the same Id under two reports gives two distinct views.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TalraLio.Client.API.Data.Model
{
    public class GraphView : BaseModel
    {

        [Key, Column("Id", Order = 0)]
        public Guid Id { get; set; }

        /// <summary>
        /// ForeignKey names the ReportGraph navigation, so ReportId is both part of the composite
        /// key and the link to the owning graph.
        /// </summary>
        [Key, Column("ReportId", Order = 1), ForeignKey("ReportGraph")]
        public Guid ReportId { get; set; }

        [Column("Name")]
        public string Name { get; set; }

        [Column("Order")]
        public int Order { get; set; }

        [Column("ContentType")]
        public int ContentType { get; set; }

        [Column("Total")]
        public int Total { get; set; }

        public virtual ICollection<GraphItem> GraphItems { get; set; }

        public ReportGraph ReportGraph { get; set; }

        public override object[] GetKey()
        { return new object[] { Id, ReportId }; }

        public override int GetHashCode()
        {
            return Id.GetHashCode() ^ ReportId.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            var graphView = obj as GraphView;
            return ((graphView != null) && (Id == graphView.Id) && (ReportId == graphView.ReportId));
        }
    }
}
