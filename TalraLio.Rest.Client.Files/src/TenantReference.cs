/*
 * Tenant given by id and name, used inside FileConfiguration.
 */
using System;

namespace TalraLio.Rest.Client.Files.Models
{
    public class TenantReference
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }
}
