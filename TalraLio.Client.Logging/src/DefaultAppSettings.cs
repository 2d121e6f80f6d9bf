/*
 * Holds a built-in public encryption key as a constant string, reachable only inside this assembly
 * because the class is internal.
 */
namespace TalraLio.Client.Logging
{
    internal static class DefaultAppSettings
    {
        /// <summary>
        /// Being const, the value is fixed at build time and cannot be changed through this class
        /// at run time.
        /// </summary>
        public const string PublicEncryptionKey =
            "PFJTQUtleVZhbHVlPlw8TW9kdWx1cz41RmpDRHczMWw3cUg5U1VES0MwaDdqNENpb2xzSWNYTldTRGFUYW81cmpQNFpLNHdMa2pJamtsL21SUjlJS2lUYTdXWjZqZ1J4VmUxclNRZE9vWVZqWUxwbmlYTFZ2V3VEOXRTUUJkdmVRamhNaWNVb0NybjhDa1dSa1VhWm9UQ1pnVmZaVUFuem9lU3hWcDRrWW5sOHEvN0R6alVEUkFMcWdVUkdYZHRaL2s9PC9Nb2R1bHVzPjxFeHBvbmVudD5BUUFCPC9FeHBvbmVudD48L1JTQUtleVZhbHVlPg==";
    }
}
