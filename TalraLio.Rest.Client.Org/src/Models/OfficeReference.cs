/*
 * Identifies an office by its Guid identifier and its name.
 */
using System;

namespace TalraLio.Rest.Client.Org.Models
{
    public class OfficeReference
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }
}
