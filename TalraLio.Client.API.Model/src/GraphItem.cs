/*
 * Describes one graph item with its sort order, type, optional settings item and key-value list;
 * the list is not created here.
 */
using System;
using System.Collections.Generic;

namespace TalraLio.Client.API.Model
{
    public class GraphItem
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public int SortOrder { get; set; }
        public int GraphItemType { get; set; }
        public SettingsGraphItem SettingsGraphItem { get; set; }
        public List<GraphKeyValue> KeyValues { get; set; }
        
    }
}
