using System;
using System.Reflection;

namespace TalraLio.NetCommon
{
    /// <summary>
    /// Assembly attribute for build version.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    internal sealed class AssemblyBuildNumberTypeAttribute : Attribute
    {
        /// <summary>
        /// Gets or sets the build number.
        /// </summary>
        /// <value>
        /// The build number.
        /// </value>
        public string BuildNumber { get; set; }
        /// <summary>
        /// Initializes a new instance of the <see cref="AssemblyBuildNumberTypeAttribute"/> class.
        /// </summary>
        /// <param name="buildNumber">The build number.</param>
        public AssemblyBuildNumberTypeAttribute(string buildNumber)
        {
            // Stored exactly as given; no format is checked.
            BuildNumber = buildNumber;
        }
    }
}
