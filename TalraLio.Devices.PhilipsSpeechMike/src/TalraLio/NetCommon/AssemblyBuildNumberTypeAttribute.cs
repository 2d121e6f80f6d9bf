/*
 * Assembly-only attribute holding a build number string; AllowMultiple defaults false, so one per
 * assembly.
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
