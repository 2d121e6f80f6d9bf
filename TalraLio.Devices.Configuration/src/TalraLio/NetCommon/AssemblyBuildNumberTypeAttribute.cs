/*
 * Internal attribute, allowed only on assemblies, that stores a build number string given at
 * construction.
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
            BuildNumber = buildNumber;
        }
    }
}
