/*
 * Bit flags for the user data a search includes; IncludeAll sets all four bits, value 1 + 2 + 4 +
 * 8 = 15.
 */
namespace TalraLio.Services.Common.Model.Search.Configuration
{
    public enum UserSearchFlags
    {
        None = 0,
        IncludeDepartment = 1 << 0,
        IncludeOffice = 1 << 1,
        IncludeEmails = 1 << 2,
        IncludeLicensedFeatures = 1 << 3,
        IncludeAll = IncludeDepartment | IncludeOffice | IncludeEmails | IncludeLicensedFeatures
    }
}
