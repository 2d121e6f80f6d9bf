using System;

namespace TalraLio.NetCommon
{
    /// <summary>
	/// Define an assembly attribute for our builds
	/// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = true)]
    internal sealed class AssemblyBuildNumberTypeAttribute : Attribute
    {
        /// <summary>
        /// Read through reflection on the assembly. It is writable, so a named argument in the
        /// attribute usage can also set it.
        /// </summary>
        public string BuildNumber { get; set; }

        /// <summary>
        /// The build number is stored exactly as passed. It is not parsed or checked, so null or an
        /// empty string is accepted.
        /// </summary>
        public AssemblyBuildNumberTypeAttribute(string buildNumber)
        {
            BuildNumber = buildNumber;
        }
    }
}
