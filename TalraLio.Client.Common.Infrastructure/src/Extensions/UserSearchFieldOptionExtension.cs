/*
 * Builds a display name by joining first and last name with one space; a null part joins as an
 * empty string.
 */
using TalraLio.Client.Common.Infrastructure.FormFieldOptions;

namespace TalraLio.Client.Common.Infrastructure.Extensions
{
    public static class UserSearchFieldOptionExtension
    {
        public static string GetName(this UserSearchFieldOption userSearchModel)
        {
            return string.Join(" ", new[] { userSearchModel.FirstName, userSearchModel.LastName});
        }
    }
}
