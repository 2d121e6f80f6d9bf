/*
 * Wraps an AuthenticationResult in an exception whose message is a localized resource string
 * chosen from that result. Both constructors pass the result through GetError to the base
 * Exception, then keep it in Result so callers can branch on the code rather than parse the
 * message.
 */
using System;
using TalraLio.Core.Authentication;
using TalraLio.Services.Common.Properties;

namespace TalraLio.Core.Authentication
{
	public class AuthenticationException : Exception
	{
		/// <summary>
		/// Kept separately because several results share one message, so the message alone cannot
		/// tell them apart.
		/// </summary>
		public AuthenticationResult Result { get; }

		public AuthenticationException(AuthenticationResult result)
			: base(GetError(result))
		{
			Result = result;
		}

		public AuthenticationException(AuthenticationResult result, Exception innerException)
			: base(GetError(result), innerException)
		{
			Result = result;
		}

		/// <summary>
		/// Several results share one message: both lock results give the locked text, and
		/// ChangePassword and PasswordExpired give the change-password text. The two certificate
		/// results share one message, as do the two server-security results. Any result not listed
		/// falls to the general error.
		/// </summary>
		private static string GetError(AuthenticationResult result)
		{
			switch (result)
			{
				case AuthenticationResult.Rejected:
					return Resources.Authentication_Login_Failed;

				case AuthenticationResult.AccountLocked:
				case AuthenticationResult.AccountLockedOffline:
					return Resources.Authentication_Account_Locked;

				case AuthenticationResult.ChangePassword:
				case AuthenticationResult.PasswordExpired:
					return Resources.Authentication_Change_Password;

				case AuthenticationResult.Offline:
					return Resources.Authentication_Offline;

				case AuthenticationResult.SiteIdCouldNotBeRetrieved:
					return Resources.Authentication_No_SiteId;

				case AuthenticationResult.ClientSecurityError:
				case AuthenticationResult.RemoteServerUntrusted:
					return Resources.Authentication_CertificateIssue;

				case AuthenticationResult.ServerSecurityError:
				case AuthenticationResult.InvalidSecurityToken:
					return Resources.Authentication_ServerSecurityIssue;

				case AuthenticationResult.AccountDisabled:
					return Resources.Authentication_Account_Disabled;

				case AuthenticationResult.ApplicationNotLicensed:
					return Resources.Authentication_NotLicensed;

				case AuthenticationResult.InvalidADAccount:
					return Resources.Authentication_Login_AD_Account_Invalid;

				case AuthenticationResult.ApplicationVersionNotSupported:
					return Resources.Authentication_VersionNotSupported;

				case AuthenticationResult.DatabaseInUse:
					return Resources.Authentication_DatabaseInUse;

				default:
					return Resources.Authentication_GeneralError;
			}
		}
	}
}
