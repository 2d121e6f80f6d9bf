/*
 * Updates the cached workflows through the unit of work the caller passes in.
 */
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Data.Repositories;
using DataModel = TalraLio.Client.API.Data.Model;

namespace TalraLio.Client.API.Services.Helpers
{
    internal interface ILocalCacheHelper
    {
        void UpdateWorkflowCache(IUnitOfWork uow, System.Collections.Generic.IEnumerable<DataModel.Workflow> workflows);
    }
}
