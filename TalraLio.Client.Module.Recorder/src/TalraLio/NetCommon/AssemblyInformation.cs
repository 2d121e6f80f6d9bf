namespace TalraLio.NetCommon
{
    /// <summary>
    /// The file version and build number AssemblyInfo.cs stamps on this assembly.
    /// </summary>
    internal static class AssemblyInformation
    {
        public const string AssemblyFileVersion = "5.1.0.0";

        public const string AssemblyBuildNumber = "0";
    }
}
