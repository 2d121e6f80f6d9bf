/*
 * Describes a priority level: display name, description, colour held as an int, default and
 * highest flags, order and escalation type.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TalraLio.Client.API.Model
{
    public class Priority
    {
        public Guid Id { get; set; }
        public int Colour { get; set; }

        public string DisplayName { get; set; }

        public string Description { get; set; }

        public bool IsDefault { get; set; }

        public bool IsHighest { get; set; }

        public int Order { get; set; }

        public int EscalateType { get; set; }
    }
}
