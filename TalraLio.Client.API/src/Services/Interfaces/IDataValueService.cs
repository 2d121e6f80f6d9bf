using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TalraLio.Client.API.Model;
using TalraLio.Core;
using TalraLio.Rest.Client.Tasks.Queries;

namespace TalraLio.Client.API.Services.Interfaces
{
    /// <summary>
    /// Reads, writes and validates data values for data sources.
    /// </summary>
    public interface IDataValueService : IClientService
    {
        /// <summary>
        /// Obtains a set of data value records based on a data source.  If the data source is a Master lookup then the
        /// values should be fetched from the client data store (cache) and not from the server.
        /// </summary>
        IEnumerable<DataValue> GetValues(Guid dataSourceId);

        /// <summary>
        /// Obtains a set of data values for a specified form.
        /// </summary>
        Dictionary<Guid, DataValue[]> GetValuesForForm(Guid formId);

        /// <summary>
        /// Obtains a set of data value records based on a data source and a filter search string.  If the data source is a Master lookup then the
        /// values should be fetched from the client data store (cache) and not from the server.
        /// </summary>
        Task<QueryResult<DataValue>> GetValuesWithSearch(Guid dataSourceId, FilteredQueryParameters filteredQueryParameters, string parentFilterValue);

        /// <summary>
        /// Sets a set of data value records based on a data source, updating local cache and pushing back to server.
        /// </summary>
        /// <param name="values">Data values to set</param>
        void SetValues(IEnumerable<DataValue> values);

        /// <summary>
        /// Validate a data value based on a data source received from the server.
        /// </summary>
        TalraLio.Core.ParentChildValid ValidateParentChildValue(Guid parentSourceId, string parentValue, Guid childSourceId, string childValue);

        /// <summary>
        /// Validate a data value based on a data source received from the server.
        /// </summary>
        bool ValidateValue(Guid sourceId, string value);

        /// <summary>
        /// Validate a data value based on a data source received from the server.
        /// </summary>
        bool ValidateValueForParent(Guid sourceId, string value, string parentValue);
    }
}
