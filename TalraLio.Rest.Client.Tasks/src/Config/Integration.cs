/*
 * Carries an integration's Guid id and name, with its configuration kept as one string.
 */
using System;

namespace TalraLio.Rest.Client.Tasks.Models.Config
{
    public class Integration
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Configuration { get; set; }
    }
}
