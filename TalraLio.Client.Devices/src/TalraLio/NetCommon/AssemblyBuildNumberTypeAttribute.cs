/*
 * Assembly-level attribute that stores the build number string passed to its constructor and
 * exposes it through BuildNumber. It is internal and sealed.
 */
using System;
namespace TalraLio.NetCommon
{
    [AttributeUsage(AttributeTargets.Assembly)]
    sealed class AssemblyBuildNumberTypeAttribute : System.Attribute
    {
        public string BuildNumber { get; set; }


        public AssemblyBuildNumberTypeAttribute(string buildNumber)
        {
            this.BuildNumber = buildNumber;
        }
    }
}
