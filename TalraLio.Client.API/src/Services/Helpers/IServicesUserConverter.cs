/*
 * Converts a services-model user into the data-model User.
 */
using TalraLio.Client.API.Data.Model;
using ServicesModel = TalraLio.Services.Common.Model;

namespace TalraLio.Client.API.Services.Helpers
{
    internal interface IServicesUserConverter
    {
        User ConvertServicesUserIntoUser(ServicesModel.User user);
    }
}
