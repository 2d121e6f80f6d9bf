using System;

namespace TalraLio.NetCommon
{
    /// <summary>
    /// Attribute to add to an assembly in order to record its build number
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    internal sealed class AssemblyBuildNumberTypeAttribute : Attribute
    {
        /// <summary>
        /// Gets or sets the Build number
        /// </summary>
        public string BuildNumber { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AssemblyBuildNumberTypeAttribute" /> class.
        /// </summary>
        /// <param name="buildNumber">The build number to set for the assembly the attribute is applied to</param>
        public AssemblyBuildNumberTypeAttribute(string buildNumber)
        {
            // The value is stored as given; null or empty strings are accepted, since no check is
            // made.
            BuildNumber = buildNumber;
        }
    }
}
