/*
 * Passes user activities and local-submit requests to the activity worker. The session info given
 * at construction goes with each activity. The constructor rejects null arguments, so both fields
 * are set for any constructed instance.
 */
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.API.Services.Workers.Interfaces;
using System;

namespace TalraLio.Client.API.Services
{
    public class ActivityService : IActivityService, IClientService
    {
        readonly IActivityWorker _worker;
        readonly ISessionInfo _sessionInfo;

        public ActivityService(IActivityWorker activityWorker, ISessionInfo sessionInfo)
        {
            if (activityWorker == null)
            {
                throw new ArgumentNullException("activityWorker");
            }

            if (sessionInfo == null)
            {
                throw new ArgumentNullException("sessionInfo");
            }

            _worker = activityWorker;
            _sessionInfo = sessionInfo;
        }

        /// <summary>
        /// The worker stores the activity locally first, and sends pending activities to the hub
        /// only when this session is active.
        /// </summary>
        public void AddActivity(UserActivity activity)
        {
            _worker.SubmitActivity(activity, _sessionInfo);
        }

        public void SubmitLocalActivities()
        {
            _worker.SubmitLocalActivities();
        }
    }
}
