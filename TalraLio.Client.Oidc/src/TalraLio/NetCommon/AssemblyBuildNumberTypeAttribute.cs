/*
 * Assembly-level attribute storing the build number string passed to its constructor.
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
