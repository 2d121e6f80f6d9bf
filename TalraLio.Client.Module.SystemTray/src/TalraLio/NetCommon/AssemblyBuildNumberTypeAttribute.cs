/*
 * An assembly-level attribute that carries a build number string supplied where the attribute is
 * applied.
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
