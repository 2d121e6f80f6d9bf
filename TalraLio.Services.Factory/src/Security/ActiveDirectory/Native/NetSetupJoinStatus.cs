/*
 * Join status values returned by NetGetJoinInformation, matching the native enumeration.
 */
namespace TalraLio.Services.Factory.Security.ActiveDirectory.Native
{
	internal enum NetSetupJoinStatus
	{
		NetSetupUnknownStatus = 0,
		NetSetupUnjoined = 1,
		NetSetupWorkgroupName = 2,
		NetSetupDomainName = 3
	}
}
