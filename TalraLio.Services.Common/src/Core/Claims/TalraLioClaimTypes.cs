namespace TalraLio.Core.Claims;

/// <summary>
/// The names of the claims issued by our identity servers
/// to the user. The claim toke is converted into a 
/// ClaimsPrincipal object and this service makes that available
/// to Thinare applications. 
/// 
/// Where a GET is required for a specific claim right 
/// now there is a ClaimsPrincipalExtension that offers 
/// help with that call.  
/// </summary>
public class TalraLioClaimTypes
{
    /// <summary>
    /// The internal user GUID
    /// </summary>
    public const string UserId = "sub";

    /// <summary>
    /// For an AD user this the SID, for a Thinare user it
    /// is the UserName
    /// </summary>
    public const string UserPrincipal = "principal";

    /// <summary>
    /// The display name of the user
    /// </summary>
    public const string Name = "name";

    /// <summary>
    /// The users first name
    /// </summary>
    public const string FirstName = "given_name";

    /// <summary>
    /// The user's last name
    /// </summary>
    public const string LastName = "family_name";

    /// <summary>
    /// The user's email address - this may not exist
    /// </summary>
    public const string Email = "email";

    /// <summary>
    /// The short names in this class are matched by ClaimsPrincipalExtensions with plain string
    /// equality. That is ordinal and case-sensitive, so each must match the issued claim type
    /// exactly.
    /// </summary>
    public const string Locale = "locale";

    /// <summary>
    /// The base roles of the user, see TalraLioClaimValues.Roles.
    /// </summary>
    public const string Role = "role";

    /// <summary>
    /// The id of the users company.
    /// </summary>
    public const string CompanyId = "tid";

    /// <summary>
    /// This is not set by us, it is the display name for the company
    /// </summary>
    public const string CompanyName = "tname";

    /// <summary>
    /// Role Based Access Control (RBAC) is supported by Thinaere. Roles map to the 'right' that 
    /// a user may have if it is granted permission to do so. This value differs from the Role claim which
    /// sets the overall security context of the user, the right claim is used by Thinare 
    /// to determine specific things a user can do. 
    /// </summary>
    public const string UserRight = "right";

    public const string JwtAssertion = "jwt";

    /// <summary>
    /// This claim has the value True if this is a session established by JWT
    /// rather than ot be logged in via a session cookie.
    /// </summary>
    public const string SessionAssertion = "issession";

    public const string Licensed = "licensed";

    /// <summary>
    /// This describes how the user identified themselves. Tell apart a connection to Thinare
    /// via and AD group (from Outlook) or a username/password and identifies the specific style
    /// of authenication. 
    /// </summary>
    public const string AuthType = "amr";

    /// <summary>
    /// This outlines the claims that used by an older version of Thinare.
    /// </summary>
    public class Legacy
    {
        /// <summary>
        /// The internal User GUID
        /// </summary>
        public const string UserId = "http://claimschema.talralio.com/user/id";

        /// <summary>
        /// Depending upon the authentication, this may be the principal SID, the basic username or the certificate claimed thumbprint.
        /// </summary>
        public const string UserPrincipal = "http://claimschema.talralio.com/user/principal";

        /// <summary>
        /// The name claim which differs from the user principal. 
        /// </summary>
        public const string Name = "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/name";

        /// <summary>
        /// Legacy Name and Role are the standard WIF claim URIs, the same strings as
        /// ClaimTypes.Name and ClaimTypes.Role. ClaimsIdentity uses those by default for Name and
        /// IsInRole. The short "role" type is a different string, so IsInRole only sees it when the
        /// identity is built with RoleClaimType set to "role". GetUserRole reads only the short
        /// type.
        /// </summary>
        public const string Role = "http://schemas.microsoft.com/ws/2008/06/identity/claims/role";

        /// <summary>
        /// Identifies the company that the user belongs to.
        /// </summary>
        public const string CompanyId = "http://claimschema.talralio.com/user/company/id";

        /// <summary>
        /// Mainly for display purposes.
        /// </summary>
        public const string CompanyName = "http://claimschema.talralio.com/user/company/name";

        /// <summary>
        /// The name of the authentication scheme used to validate the user.
        /// </summary>
        public const string AuthenticationMethod = "http://claimschema.talralio.com/user/authentication/method";

        /// <summary>
        /// Thinare claims contain right information indicating the user RBAC rights as they relate to the Thinare application.
        /// </summary>
        public const string UserRight = "http://claimschema.talralio.com/user/right";

        /// <summary>
        /// An AD claim that is provided if, and only if, a users password has expired. 
        /// </summary>
        public const string PasswordExpired = "http://claimschema.talralio.com/user/passwordexpired";
    }
}
