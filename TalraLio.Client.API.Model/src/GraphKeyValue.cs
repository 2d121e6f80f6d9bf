/*
 * Pairs a key's Guid and name with an integer type and value.
 */
using System;

namespace TalraLio.Client.API.Model
{
    public class GraphKeyValue
    {
        public Guid KeyId { get; set; }
        public string KeyName { get; set; }
        public int Type { get; set; }
        public int Value { get; set; }
    }
}
