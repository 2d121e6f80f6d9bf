namespace TalraLio.NetCommon
{
    using System;

    /// <summary>
    /// Attribute class to extend the assembly with an automatically generated build number
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    internal sealed class AssemblyBuildNumberTypeAttribute : Attribute
    {
        /// <summary>
        /// Settable, so the build number can be read back by reflection or changed after the
        /// attribute instance is created.
        /// </summary>
        public string BuildNumber { get; set; }

        /// <summary>
        /// AttributeUsage allows only assembly targets and one instance per assembly, since
        /// AllowMultiple defaults to false.
        /// </summary>
        public AssemblyBuildNumberTypeAttribute(string buildNumber)
        {
            this.BuildNumber = buildNumber;
        }
    }
}
