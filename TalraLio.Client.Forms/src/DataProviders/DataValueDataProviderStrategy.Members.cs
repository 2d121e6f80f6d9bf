using System.Collections.Generic;
using System.Linq;
using TalraLio.Client.API;
using TalraLio.Core;
using TalraLio.Rest.Client.Tasks.Queries;

namespace TalraLio.Client.Forms.DataProviders
{
    public partial class DataValueDataProviderStrategy
    {
        /// <summary>
        /// Searches the values of SourceId whose text contains the search term (all values when the
        /// term is empty); filterValue is the parent field's value, when there is one. An
        /// ApiException is reported through Error and gives no results.
        /// </summary>
        public IEnumerable<object> GetData(SearchCondition searchCondition, object filterValue)
        {
            var term = searchCondition?.SearchTerm;
            var parameters = new FilteredQueryParameters
            {
                Filter = string.IsNullOrEmpty(term) ? null : "value ct '" + term.Replace("'", "''") + "'"
            };

            try
            {
                var result = _dataValueService.GetValuesWithSearch(SourceId, parameters, filterValue as string ?? string.Empty).Result;
                return result.Items.Cast<object>().ToList();
            }
            catch (System.AggregateException ex) when (ex.InnerException is ApiException apiException)
            {
                Error(apiException.ErrorCode);
            }
            catch (ApiException ex)
            {
                Error(ex.ErrorCode);
            }

            return Enumerable.Empty<object>();
        }
    }
}
