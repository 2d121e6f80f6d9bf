/*
 * Registers a service principal name for the current account in Active Directory when the machine
 * is domain-joined. TryRegisterSpn checks the join state with NetGetJoinInformation and searches
 * the directory for an existing entry with the same SPN. Only when none is found does it write the
 * SPN through the DsGetSpn, DsBind and DsWriteAccountSpn native calls, using the account from
 * GetAccountName. Failures are logged as warnings and returned as false instead of being thrown.
 */
using System;
using System.ComponentModel;
using System.DirectoryServices;
using System.DirectoryServices.AccountManagement;
using System.DirectoryServices.ActiveDirectory;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Security.Principal;
using System.Text;
using TalraLio.Logging;
using TalraLio.Services.Factory.Security.ActiveDirectory.Native;

namespace TalraLio.Services.Factory.Security.ActiveDirectory
{
    [ExcludeFromCodeCoverage]
    public class KerberosHelper
    {
        public bool TryRegisterSpn(string serviceClass, string hostname)
        {
            // Stays false when the machine is not domain-joined, when either input is blank or
            // when the SPN already exists. Only a new registration returns true.
            var result = false;

            try
            {
                if (IsDomainJoined())
                {
                    if (string.IsNullOrWhiteSpace(serviceClass) || string.IsNullOrWhiteSpace(hostname))
                    {
                        CalriNor.Warning("Failed to register spn. Service Class and Hostname should not be null", 8);
                    }
                    else if (!IsSpnAlreadyRegistered($"{serviceClass}/{hostname}"))
                    {
                        RegisterSpn(serviceClass, hostname, GetAccountName());
                        result = true;

                        CalriNor.Info($"Successfully registered {serviceClass}/{hostname}", 9);
                    }
                }
            }
            catch (Exception ex)
            {
                // Native failures carry a Win32Exception as their InnerException, whose code is
                // logged. Other exceptions log an empty code.
                var apiException = ex?.InnerException as Win32Exception;
                CalriNor.Warning($"Failed to register SPN.\r\nMessage: {ex.Message}\r\nError code: {apiException?.ErrorCode}", 8);
            }

            return result;
        }

        internal bool IsSpnAlreadyRegistered(string servicePrincipalName)
        {
            // Searches the computer's whole domain for any object already holding this SPN,
            // whichever account owns it. Escaping stops '*' or parentheses in the SPN from acting
            // as LDAP filter syntax.
            using (var domain = Domain.GetComputerDomain())
            using (var de = domain.GetDirectoryEntry())
            using (var searcher = new DirectorySearcher(de) { Filter = $"servicePrincipalName={EscapeLdapFilterValue(servicePrincipalName)}" })
            using (var results = searcher.FindAll())
            {
                return results.Count > 0;
            }
        }

        private static string EscapeLdapFilterValue(string value)
        {
            if (value == null)
            {
                return value;
            }

            // Each special character becomes a backslash followed by its two-digit hex code. For
            // example, "svc(1)" becomes "svc\281\29".
            var buffer = new StringBuilder();
            foreach (var c in value)
            {
                switch (c)
                {
                    case '\\': buffer.Append("\\5c"); break;
                    case '*': buffer.Append("\\2a"); break;
                    case '(': buffer.Append("\\28"); break;
                    case ')': buffer.Append("\\29"); break;
                    case '\0': buffer.Append("\\00"); break;
                    default: buffer.Append(c); break;
                }
            }

            return buffer.ToString();
        }

        internal string GetAccountName()
        {
            using (var identity = WindowsIdentity.GetCurrent())
            {
                // When running as LocalSystem, the directory account is the machine's computer
                // object, found by host name. Otherwise the current user's distinguished name is
                // used.
                if (identity.IsSystem)
                {
                    using (var principalContext = new PrincipalContext(ContextType.Domain))
                    using (var computerPrincipal = ComputerPrincipal.FindByIdentity(principalContext, Dns.GetHostName()))
                    {
                        return computerPrincipal.DistinguishedName;
                    }
                }
                else
                {
                    return UserPrincipal.Current.DistinguishedName;
                }
            }
        }

        internal bool IsDomainJoined()
        {
            var joinStatus = NetSetupJoinStatus.NetSetupUnknownStatus;
            var bufferPtr = IntPtr.Zero;
            var errorCode = NetApiCalls.NetGetJoinInformation(null, out bufferPtr, out joinStatus);

            // The API allocates the buffer, so it is freed here whenever one was returned,
            // whatever the result.
            if (bufferPtr != IntPtr.Zero)
            {
                NetApiCalls.NetApiBufferFree(bufferPtr);
            }

            // Only a successful call that reports membership in a domain counts. A workgroup or an
            // unknown status returns false.
            return errorCode == ErrorCodes.NERR_Success && joinStatus == NetSetupJoinStatus.NetSetupDomainName;
        }

        internal void RegisterSpn(string serviceClass, string hostname, string accountName = null)
        {
            uint count = 0;
            var spnarray = IntPtr.Zero;
            var phDS = IntPtr.Zero;

            try
            {
                // DsGetSpn fills count and spnarray. The finally block frees them, including when
                // a later step throws.
                var dnsHosts = new string[] { hostname };
                var ports = new ushort[1];

                // Construct a registration list using the hostname without a port
                var errorCode = NtDsApiCalls.DsGetSpn(DsSpnNameType.DS_SPN_DN_HOST, serviceClass, null, 0, (ushort)dnsHosts.Length,
                    dnsHosts, ports, ref count, ref spnarray);

                if (errorCode != ErrorCodes.ERROR_SUCCESS)
                {
                    // A parameterless Win32Exception takes the calling thread's last Win32 error
                    // code, which TryRegisterSpn logs.
                    throw new Exception("Failed to build spn.", new Win32Exception());
                }

                errorCode = NtDsApiCalls.DsBind(null, null, out phDS);

                if (errorCode != ErrorCodes.ERROR_SUCCESS)
                {
                    throw new Exception("Failed to retrieve domain information.", new Win32Exception());
                }

                // Account given in the format CN=<COMPUTER_NAME>$,CN=Computers,DC=<DOMAIN>,DC=<TLD>
                var finalAccountName = accountName ?? UserPrincipal.Current.DistinguishedName;
                // The operation adds SPNs to the account rather than replacing its existing ones.
                // A null accountName falls back to the current user.
                errorCode = NtDsApiCalls.DsWriteAccountSpn(phDS, DsSpnWriteOp.DS_SPN_ADD_SPN_OP, finalAccountName, count, spnarray);

                if (errorCode != ErrorCodes.ERROR_SUCCESS)
                {
                    throw new Exception("Failed to register Spn.", new Win32Exception());
                }

            }
            finally
            {
                NtDsApiCalls.DsFreeSpnArray(count, spnarray);
            }
        }
    }
}
