/*
 * Declares an assembly-level attribute that stores a build number string, given to its constructor
 * and readable from a property.
 */
using System;

namespace TalraLio.NetCommon {
    /// <summary>
    /// AllowMultiple keeps its default of false, so an assembly can carry at most one of these.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = true)]
    sealed class AssemblyBuildNumberTypeAttribute : Attribute {
        public string BuildNumber { get; set; }

        public AssemblyBuildNumberTypeAttribute(string buildNumber) {
            BuildNumber = buildNumber;
        }
    }
}
