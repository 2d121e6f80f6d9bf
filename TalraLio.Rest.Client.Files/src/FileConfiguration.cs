/*
 * Settings model pairing a tenant with its accepted file types and an int size cap, with no checks
 * of its own.
 */
using System.Collections.Generic;

namespace TalraLio.Rest.Client.Files.Models
{
    public class FileConfiguration
    {
        public TenantReference Tenant { get; set; }
        public ICollection<string> AllowedFileTypes { get; set; }
        public int MaxSize { get; set; }
    }
}
