using System;

namespace TalraLio.NetCommon
{
    /// <summary>
    /// Carries the build number of an assembly.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    internal sealed class AssemblyBuildNumberTypeAttribute : Attribute
    {
        /// <summary>
        /// Stores the build number passed by the assembly-level attribute in AssemblyInfo.
        /// </summary>
        public AssemblyBuildNumberTypeAttribute(string buildNumber)
        {
            BuildNumber = buildNumber;
        }

        /// <summary>
        /// Can be set after construction, though assembly attributes are normally read only.
        /// </summary>
        public string BuildNumber { get; set; }
    }
}
