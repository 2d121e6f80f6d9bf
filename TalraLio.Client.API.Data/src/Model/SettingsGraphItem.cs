/*
 * Links a GraphItem to a settings group by name and sort order, using the GraphItem's Id as its
 * own key, and bases both equality and hashing on Id alone.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TalraLio.Client.API.Data.Model
{
	public class SettingsGraphItem : BaseModel
    {
        [Key]
        [Column("Id", Order = 0)]
        public int Id { get; set; }

        [Column("GroupId", Order = 1)]
        public Guid GroupId { get; set; }

        [Column("Name")]
        public string Name { get; set; }

        [Column("SortOrder")]
        public int SortOrder { get; set; }

        [ForeignKey(nameof(Id))]
        public virtual GraphItem GraphItem { get; set; }

        public override object[] GetKey()
        {
            return new object[] { Id };
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        /// <summary>
        /// GroupId, Name and SortOrder are ignored, so two items with the same Id are equal even
        /// across groups; null or another type gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            var settingsGraphItem = obj as SettingsGraphItem;
            return settingsGraphItem != null && this.Id == settingsGraphItem.Id;
        }
    }
}
