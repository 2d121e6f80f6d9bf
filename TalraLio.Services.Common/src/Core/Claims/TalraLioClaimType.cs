namespace TalraLio.Core.Claims
{
    /// <summary>
    /// The claim types the permission policies (014 Policies) test, by the names they use; the
    /// values are those of <see cref="TalraLioClaimTypes"/>.
    /// </summary>
    public static class TalraLioClaimType
    {
        public const string Right = TalraLioClaimTypes.UserRight;

        public const string Role = TalraLioClaimTypes.Role;

        public const string TenantId = TalraLioClaimTypes.CompanyId;

        /// <summary>
        /// Carried, holding the user id, by the token issued to a user whose password has expired.
        /// </summary>
        public const string IsPasswordExpired = TalraLioClaimTypes.Legacy.PasswordExpired;
    }
}
