/*
 * Assembly-level attribute that stores a build number string. It can be applied only once per
 * assembly, because AllowMultiple is left false.
 */
using System;

namespace TalraLio.NetCommon
{
    [AttributeUsage(AttributeTargets.Assembly)]
    internal sealed class AssemblyBuildNumberTypeAttribute : Attribute
    {
        public string BuildNumber { get; set; }

        public AssemblyBuildNumberTypeAttribute(string buildNumber)
        {
            BuildNumber = buildNumber;
        }
    }
}
