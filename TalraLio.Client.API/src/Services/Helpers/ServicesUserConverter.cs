/*
 * Copies a service-layer user into the client User model, flattening the department to its id and
 * name.
 */
using TalraLio.Client.API.Data.Model;

namespace TalraLio.Client.API.Services.Helpers
{
    internal class ServicesUserConverter : IServicesUserConverter
    {
        public User ConvertServicesUserIntoUser(TalraLio.Services.Common.Model.User user)
        {
            // A user without a department gets an empty department name instead of null. A null
            // user is not checked and throws on the first member access.
            return new User
            {
                DepartmentGuid = user.DepartmentId,
                DepartmentName = user.Department != null ? user.Department.Name : string.Empty,
                DisplayName = user.DisplayName,
                FirstName = user.FirstName,
                Id = user.Id,
                LastName = user.LastName,
                Type = user.Type,
                UserEmails = user.UserEmails
            };
        }
    }
}
