/*
 * Per-model-type lists of added, deleted, updated and committed models. A provider returns the set
 * for a type, and each set can be dispatched by update id.
 */
using TalraLio.Client.API.Data.Model;
using System.Collections.Generic;

namespace TalraLio.Client.API.Data.Events
{
    internal interface IModelEventSetProvider
    {
        IModelEventSet<T> GetSet<T>() where T : class, IModel;
    }

    internal interface IModelEventSet<T> : IDispatchable where T : class, IModel
    {
        IList<T> ModelsAdded { get; }  
        IList<T> ModelsDeleted { get; }  
        IList<ModelUpdatedPayload<T>> ModelsUpdated { get; }
        IList<T> ModelsCommited { get; }
    }
}
