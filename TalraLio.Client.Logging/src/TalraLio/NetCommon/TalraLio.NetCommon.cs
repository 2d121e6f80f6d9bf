/*
 * Defines an assembly-level attribute that records a build number string, readable through
 * reflection.
 */
namespace TalraLio.NetCommon
{
    using System;

	/// <summary>
	/// AllowMultiple is left at its default of false, so an assembly can carry this attribute at
	/// most once.
	/// </summary>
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
