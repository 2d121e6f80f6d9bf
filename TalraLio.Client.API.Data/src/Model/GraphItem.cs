/*
 * Entity for one item of a graph, with a store-generated integer Id, a GroupId, a name, a sort
 * order and a type code. It also holds a collection of key/value pairs and one settings record.
 * Equality and hashing depend on Id alone.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TalraLio.Client.API.Data.Model
{
    public class GraphItem : BaseModel
    {
        /// <summary>
        /// DatabaseGenerated Identity means the store assigns Id on insert. Until then, unsaved
        /// items all hold 0 and so compare equal and share a hash.
        /// </summary>
        [Key, Column("Id", Order = 0), DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        [Column("GroupId", Order = 1)]
        public Guid GroupId { get; set; }

        [Column("Name")]
        public string Name { get; set; }

        [Column("SortOrder")]
        public int SortOrder { get; set; }

        [Column("GraphItemType")]
        public int GraphItemType { get; set; }

        public virtual ICollection<GraphKeyValue> KeyValues { get; set; }

        public virtual SettingsGraphItem SettingsGraphItem { get; set; }

        public override object[] GetKey()
        { return new object[] { Id }; }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            var graphItem = obj as GraphItem;
            return ((graphItem != null) && (Id == graphItem.Id));
        }
    }
}
