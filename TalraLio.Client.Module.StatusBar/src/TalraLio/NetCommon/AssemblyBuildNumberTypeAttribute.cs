/*
 * Assembly-level attribute that stores a build number string, which can also be changed after
 * construction.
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
