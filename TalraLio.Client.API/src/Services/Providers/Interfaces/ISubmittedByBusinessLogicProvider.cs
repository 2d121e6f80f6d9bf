/*
 * Decides, from task parameters, whether submitted-by may change and which user id, if any, it
 * resolves to.
 */
using System;
using TalraLio.Client.API.Model;

namespace TalraLio.Client.API.Services.Providers.Interfaces
{
    public interface ISubmittedByBusinessLogicProvider
    {
        bool CanChangeSubmittedBy(ITaskParameters taskParams);
        Guid? DetermineSubmittedByUserId(ITaskParameters taskParams);
    }
}
