/*
 * Assembly-only attribute holding a build number string, set through the constructor and also
 * writable as a named argument.
 */
using System;
namespace TalraLio.NetCommon
{
    [AttributeUsage(AttributeTargets.Assembly)]
    sealed class AssemblyBuildNumberTypeAttribute : Attribute
    {
        public string BuildNumber
        {
            get;
            set;
        }
        public AssemblyBuildNumberTypeAttribute(string buildNumber) { BuildNumber = buildNumber; }
    }
}
