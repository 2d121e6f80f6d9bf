namespace TalraLio.NetCommon
{
    using System;

    /// <summary>
    /// This custom attribute can be applied to an assemlby to specify the buil number. 
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    internal sealed class AssemblyBuildNumberTypeAttribute : Attribute
    {
        /// <summary>
        /// Gets or sets the build number that has been associated with the assembly.
        /// </summary>
        public string BuildNumber { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AssemblyBuildNumberTypeAttribute"/> class.
        /// </summary>
        /// <param name="buildNumber">The build number.</param>
        public AssemblyBuildNumberTypeAttribute(string buildNumber)
        {
            // The value is stored exactly as passed, so null or an empty string is kept as is;
            // nothing here checks its format.
            BuildNumber = buildNumber;
        }
    }
}
