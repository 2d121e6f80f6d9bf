/*
 * Names a settings graph item with an int id, a group Guid and a sort order.
 */
using System;

namespace TalraLio.Client.API.Model
{
    public class SettingsGraphItem
    {
        public int Id { get; set; }
        public Guid GroupId { get; set; }
        public string Name { get; set; }
        public int SortOrder { get; set; }
    }
}
