/*
 * Groups BhErrorCode values into named category lists so callers can test which kind of failure a
 * code belongs to, for example with Contains. The lists are built once by the static initializers,
 * and a code can appear in more than one of them.
 */
using System.Collections.Generic;

namespace TalraLio.Core
{
	public static class BHErrorCodeCategories
	{
		public static readonly List<BhErrorCode> Unknown = new List<BhErrorCode> { BhErrorCode.InternalClientError, BhErrorCode.InternalFacadeError, BhErrorCode.InternalServerError };
		public static readonly List<BhErrorCode> Authentication = new List<BhErrorCode> { BhErrorCode.AuthenticationAccountLocked, BhErrorCode.AuthenticationInvalidGroupMembership, BhErrorCode.AuthenticationRejected, BhErrorCode.AuthenticationAccountSuspended, BhErrorCode.AuthenticationAccountCancelled };
		public static readonly List<BhErrorCode> Communication = new List<BhErrorCode> { BhErrorCode.CommunicationError };
		/// <summary>
		/// InternalServerError appears both here and in Unknown, so a lookup that tests both
		/// Unknown and License finds it in both.
		/// </summary>
		public static readonly List<BhErrorCode> License = new List<BhErrorCode> { BhErrorCode.LicenseNotFound, BhErrorCode.LicenseExpired, BhErrorCode.ServerNotLicensed, BhErrorCode.MaxLicensedServersExceeded, BhErrorCode.InternalServerError, BhErrorCode.InsufficientLicenses };
		public static readonly List<BhErrorCode> Database = new List<BhErrorCode> { BhErrorCode.UserDoesNotExist, BhErrorCode.DepartmentDoesNotExist, BhErrorCode.UserLogonNameNotUnique, BhErrorCode.UserDisplayNameNotUnique, BhErrorCode.DepartmentNameNotUnique, BhErrorCode.NoWorkAdminsRemaining };
		public static readonly List<BhErrorCode> Provisioning = new List<BhErrorCode> { BhErrorCode.InvalidPasswordChangeRequest, BhErrorCode.ExpiredPasswordChangeRequest };
	}
}
