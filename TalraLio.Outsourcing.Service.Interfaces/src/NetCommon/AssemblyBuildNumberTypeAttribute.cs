using System;

namespace TalraLio.NetCommon
{
	/// <summary>
	/// Build Number as a separate type for increased visibility.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly, Inherited = true)]
	internal sealed class AssemblyBuildNumberTypeAttribute : Attribute
	{
		public string BuildNumber { get; set; }

		/// <summary>
		/// Stores the build number string exactly as given.
		/// </summary>
		public AssemblyBuildNumberTypeAttribute(string buildNumber)
		{
			BuildNumber = buildNumber;
		}
	}
}
