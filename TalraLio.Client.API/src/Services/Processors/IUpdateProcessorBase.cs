using System;
using System.Collections.Generic;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Data.Events;

namespace TalraLio.Client.API.Services.Processors
{
    /// <summary>
    /// Maps data-model changes to service models. TModel must derive from BaseModel.
    /// </summary>
    internal interface IUpdateProcessorBase<TServiceModel, TModel> 
        where TServiceModel : class
        where TModel : BaseModel
    {
        /// <summary>
        /// Processes the added.
        /// </summary>
        /// <param name="addedObjects">The added jobs.</param>
        IList<TServiceModel> ProcessAdded(IList<TModel> addedObjects);

        /// <summary>
        /// Processes the updated.
        /// </summary>
        /// <param name="updateObjects">The jobs updated.</param>
        IList<TServiceModel> ProcessUpdated(IList<ModelUpdatedPayload<TModel>> updateObjects);

        /// <summary>
        /// Processes the removed.
        /// </summary>
        /// <param name="deletedObjects">The deleted objects.</param>
        IList<Guid> ProcessRemoved(IList<TModel> deletedObjects);
    }
}
