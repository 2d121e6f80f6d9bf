using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Data.Repositories.Snapshots;
using ServicesModel = TalraLio.Services.Common.Model;

namespace TalraLio.Client.API.Services.Helpers
{
    internal interface IServicesUserConverter
    {
        /// <summary>
        /// Converts a service user into a local user.
        /// </summary>
        User ConvertServicesUserIntoUser(ServicesModel.User user);
    }
}
