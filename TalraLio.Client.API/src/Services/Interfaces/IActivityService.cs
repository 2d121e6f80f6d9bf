/*
 * Declares a client service that accepts single user activities and submits the local ones.
 */
using TalraLio.Client.API.Model;

namespace TalraLio.Client.API.Services.Interfaces
{
    public interface IActivityService : IClientService
    {
        void AddActivity(UserActivity activity);
        void SubmitLocalActivities();
    }
}
