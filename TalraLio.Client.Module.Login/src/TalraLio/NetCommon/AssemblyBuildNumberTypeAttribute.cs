/*
 * Assembly-level attribute that records the build number string passed to its constructor.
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
