namespace TalraLio.Client.Oidc
{
    /// <summary>
    /// OpenID Connect standard scope names
    /// </summary>
    public static class StandardScopes
    {
        /// <summary>
        /// OpenID scope
        /// </summary>
        public const string OpenId = "openid";

        /// <summary>
        /// Profile scope
        /// </summary>
        public const string Profile = "profile";

        /// <summary>
        /// Email scope
        /// </summary>
        public const string Email = "email";

        /// <summary>
        /// Offline scope
        /// </summary>
        public const string Offline = "offline_access";
    }
}
