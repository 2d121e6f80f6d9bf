/*
 * Assembly-level attribute that stores the build number string given to its constructor.
 */
namespace TalraLio.NetCommon
{
	[System.AttributeUsage(System.AttributeTargets.Assembly)]
	sealed class AssemblyBuildNumberTypeAttribute : System.Attribute
	{
		public string BuildNumber { get; set; }

		public AssemblyBuildNumberTypeAttribute(string buildNumber)
		{
			BuildNumber = buildNumber;
		}
	}
}
