/*
 * Assembly-level attribute that stores a build number string given to its constructor and exposes
 * it through BuildNumber.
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
