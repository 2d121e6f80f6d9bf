/*
 * Turns lists of added, updated and removed models into what the service layer sends back: full
 * service models for added and updated items, and bare Guid keys for removed ones. Every method
 * gives the injected worker the work of resolving references and building service models. Before a
 * service model is built, SatisfyReferences always runs on the same models. All methods are
 * virtual, so subclasses can replace one change type and keep the others.
 */
namespace TalraLio.Client.API.Services.Processors
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Data.Events;
    using Data.Model;
    using Workers.Interfaces;

    internal abstract class UpdateProcessorBase<TServiceModel, TModel> :
        IUpdateProcessorBase<TServiceModel, TModel>
        where TServiceModel : class
        where TModel : BaseModel
    {
        private readonly IWorkerBase<TModel, TServiceModel> _worker;

        protected UpdateProcessorBase(
            IWorkerBase<TModel, TServiceModel> worker
        )
        {
            _worker = worker;
        }


        /// <summary>
        /// The worker resolves references on the list first, so GetApiModels sees models with those
        /// references filled in when it builds the service models.
        /// </summary>
        public virtual IList<TServiceModel> ProcessAdded(IList<TModel> addedObjects)
        {
            _worker.SatisfyReferences(addedObjects);

            return
                _worker.GetApiModels(addedObjects.AsQueryable()).ToList();
        }

        public virtual IList<TServiceModel> ProcessUpdated(
            IList<ModelUpdatedPayload<TModel>> updateObjects
        )
        {
            // Only NewModel from each payload is used, so both steps work on the state after the
            // update.
            _worker.SatisfyReferences(
                updateObjects.Select(x => x.NewModel).ToList()
            );
            return
                _worker.GetApiModels(
                    updateObjects.Select(x => x.NewModel).AsQueryable()
                ).ToList();
        }

        public virtual IList<Guid> ProcessRemoved(
            IList<TModel> deletedObjects
        )
        {
            // Takes the first element of GetKey() as the id, which must be a boxed Guid; any other
            // key type throws InvalidCastException here.
            return
                deletedObjects.Select(x => (Guid)x.GetKey()[0]).ToList();
        }
    }
}
