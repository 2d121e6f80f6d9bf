/*
 * Describes a speaker profile by its Guid and licence flag, with optional language and model
 * strings left null when not given.
 */
using System;

namespace TalraLio.Rest.Client.Org.Models
{
    public class SpeakerProfileResponse
    {
        public Guid Id { get; set; }
        public bool IsLicensed { get; set; }
        public string? Language { get; set; } = null;
        public string? Model { get; set; } = null;
    }
}
