/*
 * Declares what a worker exposes: session info that can be set, plus queries that take expressions
 * over the data model type and return API model values, and conversion from data items to API
 * models.
 */
using TalraLio.Client.API.Comms.Session;

namespace TalraLio.Client.API.Services.Workers.Interfaces
{
    /// <summary>
    /// Shared base for workers. It carries the session information the worker uses for its calls.
    /// </summary>
    internal interface IWorkerBase<TDataModel, TApiModel>
    {
        /// <summary>
        /// The setter is part of the contract, so callers can replace the session info after the
        /// worker is created.
        /// </summary>
        ISessionInfo SessionInfo { get; set; }

        System.Collections.Generic.ICollection<TApiModel> Retrieve();
        /// <summary>
        /// Because includes is a params array, callers may pass no include expressions at all.
        /// </summary>
        TApiModel RetrieveByExpression(System.Linq.Expressions.Expression<System.Func<TDataModel, bool>> expression, params System.Linq.Expressions.Expression<System.Func<TDataModel, object>>[] includes);
        System.Collections.Generic.ICollection<TApiModel> RetrieveAllByExpression(System.Linq.Expressions.Expression<System.Func<TDataModel, bool>> expression, params System.Linq.Expressions.Expression<System.Func<TDataModel, object>>[] includes);
        TApiModel RetrieveById(System.Guid itemId);
        TApiModel GetApiModel(TDataModel dataItem);
        /// <summary>
        /// The input is an IQueryable, so it can be a query that has not run yet.
        /// </summary>
        System.Collections.Generic.ICollection<TApiModel> GetApiModels(System.Linq.IQueryable<TDataModel> dataList);
        void SatisfyReferences(System.Collections.Generic.ICollection<TDataModel> dataModels);
    }
}
