/*
 * Identifies a department by its Guid identifier and its name.
 */
using System;

namespace TalraLio.Rest.Client.Org.Models
{
    public class DepartmentReference
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }
}
