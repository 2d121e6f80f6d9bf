/*
 * A serializable graph entry with an id, name, type and sort order, holding GraphKeyValue pairs
 * with integer values.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model
{
    [DataContract]
    public class GraphItem
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int Type { get; set; }

        /// <summary>
        /// Not initialized here, so it is null until assigned.
        /// </summary>
        [DataMember]
        public List<GraphKeyValue> KeyValues { get; set; }

        [DataMember]
        public int SortOrder { get; set; }
    }
}
