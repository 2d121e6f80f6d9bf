/*
 * Declares a worker that submits a user activity along with its session info, and submits the
 * locally held activities.
 */
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Model;

namespace TalraLio.Client.API.Services.Workers.Interfaces
{
    public interface IActivityWorker
    {
        void SubmitActivity(UserActivity activity, ISessionInfo sessionInfo);
        void SubmitLocalActivities();
    }
}
