/*
 * Assembly-level attribute carrying a build number string, set through its constructor.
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
