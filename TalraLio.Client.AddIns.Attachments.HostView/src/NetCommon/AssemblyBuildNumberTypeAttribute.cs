/*
 * Assembly-level attribute that keeps the build number string passed to its constructor in a
 * settable property.
 */
using System;
using System.Reflection;

namespace TalraLio.NetCommon
{
    [AttributeUsage(AttributeTargets.Assembly)]
    sealed class AssemblyBuildNumberTypeAttribute
        : Attribute
    {
        public string BuildNumber { get; set; }

        public AssemblyBuildNumberTypeAttribute(String buildNumber)
        {
            this.BuildNumber = buildNumber;
        }
    }
}
