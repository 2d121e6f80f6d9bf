using System;

namespace TalraLio.Rest.Client.Org.Models
{
    /// <summary>What a site encrypts; values match TalraLio.Core.EncryptionLevel.</summary>
    [Flags]
    public enum EncryptionLevel
    {
        None = 0,
        Audio = 1
    }
}
