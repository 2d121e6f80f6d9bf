/*
 * Provides a user's work data by passing each request to the work data worker together with the
 * session info stored at construction.
 */
using System;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.API.Services.Workers.Interfaces;

namespace TalraLio.Client.API.Services
{
    /// <summary>
    /// Service to provide work data.
    /// </summary>
    public class WorkDataService : IWorkDataService
    {
        private readonly IWorkDataWorker _workDataWorker;
        private readonly ISessionInfo _sessionInfo;

        /// <summary>
        /// The constructor is internal, so instances are created only from within this assembly,
        /// and neither argument is checked for null.
        /// </summary>
        internal WorkDataService(
            IWorkDataWorker workDataWorker,
            ISessionInfo sessionInfo)
        {
            _workDataWorker = workDataWorker;
            _sessionInfo = sessionInfo;
        }

        /// <inheritdoc/>
        public WorkData GetUserWorkData(Guid userId, bool includeWorkTypes)
        {
            return _workDataWorker.GetUserWorkData(userId, includeWorkTypes, _sessionInfo);
        }
    }
}
