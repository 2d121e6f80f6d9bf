using System;

namespace TalraLio.NetCommon
{
    /// <summary>
    /// Add version number to assembly attributes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    internal sealed class AssemblyBuildNumberTypeAttribute : Attribute
    {
        /// <summary>
        /// Stores the build number text given with the assembly attribute.
        /// </summary>
        public AssemblyBuildNumberTypeAttribute(string buildNumber)
        {
            BuildNumber = buildNumber;
        }

        public string BuildNumber { get; set; }
    }
}
