/*
 * Assembly-level attribute, visible only inside this assembly, that carries a build number string.
 */
namespace TalraLio.NetCommon
{
    using System;

    [AttributeUsage(AttributeTargets.Assembly)]
    internal sealed class AssemblyBuildNumberTypeAttribute : Attribute
    {
        public AssemblyBuildNumberTypeAttribute(string buildNumber)
        {
            this.BuildNumber = buildNumber;
        }

        public string BuildNumber { get; set; }
    }
}
