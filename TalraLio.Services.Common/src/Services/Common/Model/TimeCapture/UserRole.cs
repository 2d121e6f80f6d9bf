using System;

namespace TalraLio.Services.Common.Model.TimeCapture
{
    /// <summary>
    /// Enumeration of security role values.
    /// </summary>
    [Flags]
    public enum UserRole
    {
        /// <summary>
        /// Defines the undefined user role.
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// Defines the fee earner user role.
        /// </summary>
        FeeEarner = 1 << 0,

        /// <summary>
        /// Defines the secretary user role.
        /// </summary>
        Secretary = 1 << 1,

        /// <summary>
        /// Defines the work administrator user role.
        /// </summary>
        WorkAdmin = 1 << 2
    }
}
