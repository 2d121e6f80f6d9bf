/*
 * Decides which user a task is recorded as submitted by. CanChangeSubmittedBy allows a change when
 * the parameters name a user to create on behalf of, and otherwise falls back to the current
 * user's OverrideSubmittedBy right. DetermineSubmittedByUserId takes the client-supplied
 * SubmittedBy when present and the session user's id otherwise; it does not consult
 * CanChangeSubmittedBy itself.
 */
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.API.Services.Providers.Interfaces;
using TalraLio.NetCommon;

using System;

namespace TalraLio.Client.API.Services.Providers
{
    public class SubmittedByBusinessLogicProvider : ISubmittedByBusinessLogicProvider
    {
        private readonly ISessionInfo _sessionInfo;
        private readonly IUserRightService _userRightService;

        public SubmittedByBusinessLogicProvider(IUserRightService userRightService, ISessionInfo sessionInfo)
        {
            // The interface name, not the argument name, becomes the exception's parameter name.
            _userRightService = userRightService ?? throw new System.ArgumentNullException($"{nameof(IUserRightService)}");
            _sessionInfo = sessionInfo ?? throw new System.ArgumentNullException($"{nameof(ISessionInfo)}");
        }
        public bool CanChangeSubmittedBy(ITaskParameters? taskParams)
        {  
            if (taskParams?.CreateOnBehalfOf is not null)
            {
                return true;
            }
            return _userRightService.UserHasRight(PelriRo.UserRights.OverrideSubmittedBy); 
        }

        public Guid? DetermineSubmittedByUserId(ITaskParameters? taskParams)
        {
            if (IsSubmittedBySpecyfiedByClient(taskParams))
            {
                // The null-forgiving operator rests on the helper, which returns true only for
                // non-null parameters whose SubmittedBy is set.
                return taskParams!.SubmittedBy;
            }

            return _sessionInfo.UserInfo.UserId;
        }

        private bool IsSubmittedBySpecyfiedByClient(ITaskParameters? taskParameters)
        {
            if (taskParameters is null)
            {
                return false;
            }
            
            return taskParameters.SubmittedBy is not null;
        }
    }
}
