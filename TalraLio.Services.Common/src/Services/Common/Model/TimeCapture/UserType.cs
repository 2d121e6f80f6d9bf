namespace TalraLio.Services.Common.Model.TimeCapture
{
    /// <summary>
    /// Enumeration of user types.
    /// </summary>
    public enum UserType
    {
        /// <summary>
        /// Defines an unspecified user type.
        /// </summary>
        Unspecified = 0,

        /// <summary>
        /// Defines a standard user type.
        /// </summary>
        Standard = 1,

        /// <summary>
        /// Defines a server user type.
        /// </summary>
        Server = 2,

        /// <summary>
        /// Defines an external visibility user type.
        /// </summary>
        External = 3,
    }
}
