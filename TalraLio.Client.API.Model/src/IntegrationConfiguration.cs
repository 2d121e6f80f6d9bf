/*
 * Pairs an integration's Guid with its configuration, held as one string.
 */
using System;

namespace TalraLio.Client.API.Model
{
    public class IntegrationConfiguration
    {
        public Guid IntegrationId { get; set; }
        public string Config { get; set; }
    }
}
