/*
 * Search row for a priority: name, id, and default and email-fallback flags, plus a fixed text key
 * for the email priority mapping type.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.Search
{
    [DataContract]
    public class PrioritySearch
    {
        public string Name { get; set; }
        public bool IsDefault { get; set; }

        public Guid Id { get; set; }
        public bool IsEmailFallback { get; set; }
    }

    public static class PriorityMappingTypes
    {
        public static string EmailPriority { get { return "EmailPriority"; } }
    }
}
