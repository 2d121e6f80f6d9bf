using System;

namespace TalraLio.NetCommon
{
    /// <summary>
    /// Records the product build number of an assembly.
    /// </summary>
    [AttributeUsage(System.AttributeTargets.Assembly, Inherited = true)]
    sealed class AssemblyBuildNumberTypeAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AssemblyBuildNumberTypeAttribute"/> class.
        /// </summary>
        /// <param name="buildNumber">The build number.</param>
        public AssemblyBuildNumberTypeAttribute(string buildNumber)
        {
            // The value is stored as given, with no check for format, null or empty.
            this.BuildNumber = buildNumber;
        }

        /// <summary>
        /// Gets or sets the build number.
        /// </summary>
        /// <value>The build number.</value>
        public string BuildNumber { get; set; }
    }
}
