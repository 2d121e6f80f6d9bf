/*
 * Assembly-level attribute that records a build number string, which stays settable afterwards
 * through its public BuildNumber property.
 */
using System;

namespace TalraLio.NetCommon
{
    [AttributeUsage(AttributeTargets.Assembly)]
    internal sealed class AssemblyBuildNumberTypeAttribute : Attribute
    {
        public AssemblyBuildNumberTypeAttribute(string buildNumber)
        {
            BuildNumber = buildNumber;
        }
        public string BuildNumber { get; set; }
    }
}
