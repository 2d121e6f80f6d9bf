/*
 * Assembly-level attribute that stores a build number string, which can be read back from the
 * assembly by reflection.
 */
using System;

namespace TalraLio.NetCommon
{
    [AttributeUsage(AttributeTargets.Assembly)]
    sealed class AssemblyBuildNumberTypeAttribute : Attribute
    {
        public string BuildNumber { get; set; }
        public AssemblyBuildNumberTypeAttribute(string buildNumber)
        {
            this.BuildNumber = buildNumber;
        }
    }
}
