using System;

namespace TalraLio.Rest.Client.Org.Models
{
    /// <summary>A group the user belongs to.</summary>
    public class GroupResponse
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }
}
