/*
 * Assembly-level attribute, allowed once per assembly, that records the build number string passed
 * to its constructor.
 */
namespace TalraLio.NetCommon
{
	using System;

	[System.AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false)]
	internal sealed class AssemblyBuildNumberTypeAttribute : Attribute
	{
		public AssemblyBuildNumberTypeAttribute(string buildNumber)
		{
			this.BuildNumber = buildNumber;
		}

		public string BuildNumber { get; set; }
	}
}
