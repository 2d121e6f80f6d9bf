using System;

namespace TalraLio.NetCommon
{
    /// <summary>
    /// Powers of two, one bit per role; no member has value 32.
    /// </summary>
    [Flags]
    public enum TalraLioUserType
    {
        Undefined = 0,
        FeeEarner = 1,
        Secretary = 2,
        WorkAdmin = 4,
        System = 8,
        Server = 16,
        Clinician = 64,

        // Names 041 uses for relationship searches: a User (author) is paired with secretaries,
        // an Employee (secretary) with anyone.
        User = FeeEarner,
        Employee = Secretary,
        Any = FeeEarner | Secretary
    }
}
