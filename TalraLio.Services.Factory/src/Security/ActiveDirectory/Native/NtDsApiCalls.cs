using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace TalraLio.Services.Factory.Security.ActiveDirectory.Native
{
	[ExcludeFromCodeCoverage]
	internal static class NtDsApiCalls
	{
		/// <summary>
		/// Get list of SPN's attributed to a given hostname/service or an account DN from the account_name, service-Type, service-Name, service-port:
		/// </summary>
		[DllImport("ntdsapi.dll", EntryPoint = "DsGetSpn", SetLastError = true, CharSet = CharSet.Auto)]
		internal static extern uint DsGetSpn(DsSpnNameType ServiceType, string serviceClass, string serviceName,
											ushort instancePort, ushort instanceNamesLength,
											string[] pInstanceNames, ushort[] pInstancePorts,
											ref uint spnLength, ref IntPtr spnArray);

		/// <summary>
		/// Free buffer, which points to a DirSpn structure for an array of Service Principal Name structures.
		/// </summary>
		[DllImport("ntdsapi.dll", EntryPoint = "DsFreeSpnArray", SetLastError = true, CharSet = CharSet.Auto)]
		internal static extern uint DsFreeSpnArray(uint spnLength, IntPtr spnArray);

		/// <summary>
		/// Adds, deletes, or replaces the set of service principal names (SPNs) for an object's servicePrincipalName attribute
		/// </summary>
		[DllImport("ntdsapi.dll", EntryPoint = "DsWriteAccountSpn", SetLastError = true, CharSet = CharSet.Auto)]
		internal static extern uint DsWriteAccountSpn(IntPtr hDS, DsSpnWriteOp operation, string accountDN, uint spnLength, IntPtr spnArray);

		/// <summary>
		/// Binds to a domain controller.
		/// </summary>
		[DllImport("ntdsapi.dll", EntryPoint = "DsBind", SetLastError = true, CharSet = CharSet.Auto)]
		internal static extern uint DsBind(string domainControllerName, string dnsDomainName, out IntPtr phDS);

		/// <summary>
		/// Closes a handle returned from DsBind.
		/// </summary>
		[DllImport("ntdsapi.dll", EntryPoint = "DsUnBind", SetLastError = true, CharSet = CharSet.Auto)]
		internal static extern uint DsUnBind(ref IntPtr phDS);
	}
}
