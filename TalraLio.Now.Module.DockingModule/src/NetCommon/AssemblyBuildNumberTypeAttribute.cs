using System;

namespace TalraLio.NetCommon
{
	/// <summary>
	/// Attribute used to mark different types of (test) builds.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly)]
	internal sealed class AssemblyBuildNumberTypeAttribute : Attribute
	{
		/// <summary>
		/// Build type label stored in the assembly metadata.
		/// </summary>
		public string BuildNumber { get; set; }

		public AssemblyBuildNumberTypeAttribute(string buildNumber)
		{
			BuildNumber = buildNumber;
		}
	}
}
