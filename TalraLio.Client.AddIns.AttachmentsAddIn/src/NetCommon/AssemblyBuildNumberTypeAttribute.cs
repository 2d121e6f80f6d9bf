/*
 * Assembly-level attribute carrying a build number string, set at construction and changeable
 * afterwards.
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
