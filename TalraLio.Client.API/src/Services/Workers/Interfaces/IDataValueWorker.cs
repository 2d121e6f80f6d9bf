/*
 * Reads data values per data source, either all at once or paged with a client id, and per form as
 * arrays keyed by Guid. It also writes values and validates single values, values against a parent
 * value, and parent-child pairs.
 */
using System;
using System.Collections.Generic;
using TalraLio.Client.API.Model;
using TalraLio.Rest.Client.Tasks.Queries;
using System.Threading.Tasks;
using TalraLio.Core;
using DataValue = TalraLio.Client.API.Model.DataValue;

namespace TalraLio.Client.API.Services.Workers.Interfaces
{
    internal interface IDataValueWorker
    {
        IEnumerable<Model.DataValue> GetValues(Guid dataSourceId);
        Dictionary<Guid, DataValue[]> GetValuesForForm(Guid formId);
        Task<QueryResult<DataValue>> GetValues(Guid dataSourceId, FilteredQueryParameters filteredQueryParameters, string clientId);
        void SetValues(IEnumerable<DataValue> dataValues);
        /// <summary>
        /// Returns a ParentChildValid result rather than the bool the other two checks give.
        /// </summary>
        ParentChildValid ValidateParentChildValue(Guid parentSourceId, string parentValue, Guid childSourceId, string childValue);
        bool ValidateValue(Guid sourceId, string value);
        bool ValidateValueForParent(Guid sourceId, string value, string parentValue);
    }
}
