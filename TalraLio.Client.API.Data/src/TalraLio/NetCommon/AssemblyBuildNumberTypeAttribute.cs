namespace TalraLio.NetCommon
{
    /// <summary>
    /// Indicates a build number for an assembly.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Assembly)]
    internal sealed class AssemblyBuildNumberTypeAttribute : System.Attribute
    {
        /// <summary>
        /// Gets or sets the build number.
        /// </summary>
        /// <value>
        /// The build number.
        /// </value>
        public string BuildNumber { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AssemblyBuildNumberTypeAttribute" /> class.
        /// </summary>
        /// <param name="buildNumber">The build number.</param>
        public AssemblyBuildNumberTypeAttribute(string buildNumber)
        {
            // Stored as given; no format is checked.
            BuildNumber = buildNumber;
        }
    }
}
