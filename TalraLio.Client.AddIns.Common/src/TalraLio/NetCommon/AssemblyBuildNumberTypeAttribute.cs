/*
 * An assembly-level attribute that stores a build number string.
 */
using System;

namespace TalraLio.NetCommon;

[AttributeUsage(AttributeTargets.Assembly)]
sealed class AssemblyBuildNumberTypeAttribute : Attribute
{
    public AssemblyBuildNumberTypeAttribute(string buildNumber)
    {
        BuildNumber = buildNumber;
    }

    public string BuildNumber { get; set; }
}
