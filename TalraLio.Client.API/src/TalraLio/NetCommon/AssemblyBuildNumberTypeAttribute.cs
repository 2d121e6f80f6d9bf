/*
 * An attribute, applicable only to assemblies, that carries a build number string; the constructor
 * sets it and the BuildNumber property exposes it.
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
