/*
 * P/Invoke declarations for Netapi32: querying a machine's domain join status and freeing the
 * buffer that the query returns.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace TalraLio.Services.Factory.Security.ActiveDirectory.Native
{
	[ExcludeFromCodeCoverage]
	internal static class NetApiCalls
	{
		[DllImport("Netapi32.dll", EntryPoint = "NetGetJoinInformation", SetLastError = true, CharSet = CharSet.Auto)]
		internal static extern int NetGetJoinInformation(string server, out IntPtr domainName, out NetSetupJoinStatus joinStatus);

		/// <summary>
		/// Release the domainName pointer from NetGetJoinInformation with this once it has been
		/// read.
		/// </summary>
		[DllImport("Netapi32.dll", EntryPoint = "NetApiBufferFree")]
		internal static extern int NetApiBufferFree(IntPtr Buffer);
	}
}
