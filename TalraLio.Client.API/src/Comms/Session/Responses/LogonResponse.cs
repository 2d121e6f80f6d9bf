/*
 * Decodes the fixed-position text reply to a logon command. The base class reads the leading
 * ten-character hex HRESULT, and Load then maps it to an AuthenticationResult and pulls optional
 * fields from fixed offsets. Each field is read only when the message is long enough to hold it,
 * so a short reply leaves the later fields at their defaults.
 */
using System;
using System.Globalization;
using TalraLio.Core.Authentication;
using TalraLio.NetCommon;

namespace TalraLio.Client.API.Comms.Session.Responses
{
    public class LogonResponse : BaseResponse, ILogonResponse
    {
        private const uint Locked = 0xCA01041F;
        private const uint Rejected = 0x80040203;
        private const uint ChangePassword = 0xCA010421;
        private const uint VersionNotSupported = 0x80040204;
        private const uint AuthenticationFailedToConnectToSqlSession = 0xCA000088;

        /// <summary>
        /// The result of the last authentication event
        /// </summary>
        public AuthenticationResult Result { get; set; }
		
		/// <summary>
		/// User Id provided by the server following successful
		/// authentication
		/// </summary>
		public Guid UserId { get; private set; }
		
		/// <summary>
		/// Database Id
		/// </summary>
		public Guid DatabaseId { get; private set; }
		
		/// <summary>
		/// Company Id this user is applicable to
		/// </summary>
		public Guid? CompanyId { get; private set; }
		
		/// <summary>
		/// User Role - Normal, Administrator etc.
		/// </summary>
		public UserRole UserRole { get; private set; }

        public override void Load(string message)
        {
            // Parse common results
            base.Load(message);

            // Codes with no case end up as CredentialsRejected, and so does the Failed value that
            // the base sets for replies under ten characters.
            switch (Hresult)
            {
                case 0u:
                    Result = AuthenticationResult.Succeeded;
                    break;
                case Rejected:
                    Result = AuthenticationResult.CredentialsRejected;
                    break;
                case Locked:
                    Result = AuthenticationResult.Locked;
                    break;
                case ChangePassword:
                    Result = AuthenticationResult.ChangeCredentials;
                    break;
                case AuthenticationFailedToConnectToSqlSession:
                    Result = AuthenticationResult.FailedToConnectToSqlSession;
                    break;
                case VersionNotSupported:
                    Result = AuthenticationResult.NotSupported;
                    break;
                default:
                    Result = AuthenticationResult.CredentialsRejected;
                    break;
            }

            // Each Guid takes 38 characters, the length of the braced form, so the fields sit at
            // 20–57, 58–95 and 96–133, and characters 10–19 are skipped. A malformed Guid throws
            // FormatException, which GetCommandResponse in the session manager turns into a
            // CommandException.
            if (message.Length >= 58)
            {
                var msg = message.Substring(20, 38);
                UserId = new Guid(msg);
            }

            if (message.Length >= 96)
            {
                var msg = message.Substring(58, 38);
			    DatabaseId = new Guid(msg);
            }
			
            // An all-zero Guid counts as no company, so CompanyId stays null.
            if (message.Length >= 134)
            {
            	var msg = message.Substring(96, 38);
                var companyId = new Guid(msg);
                if (companyId != Guid.Empty)
                {
                    CompanyId = companyId;
                }
            }
            
            // The role is eight hex digits at 137–144, after a three-character gap. For example
            // "0000000A" parses to 10, which is cast to UserRole. Text that does not parse leaves
            // the role at its default.
            if (message.Length >= 145)
            {
                var msg = message.Substring(137, 8);
                if (int.TryParse(msg, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int val))
                {
                    UserRole = (UserRole) val;
                }
            }
        }
    }
}
