using System;
using System.Collections.Generic;
using TalraLio.Client.Common.Infrastructure.FormFieldOptions;
using TalraLio.Core;

namespace TalraLio.Client.Forms.DataProviders.Interfaces
{
    /// <summary>
    /// Interface to define a <c>DataProvider</c> strategy based on different <c>SearchCondition</c>s. Each different <c>SearchCondition</c> requires a different
    /// approach to retrieving and converting its data.
    /// </summary>
    public interface IDataProviderStrategy<T> where T : SearchCondition
    {
        /// <summary>
        /// Converts the <c>object</c> retrieved from the <c>Service Layer</c> to a <c>FormFieldOption</c> which is used by the <c>Forms</c> namespace for lists.
        /// </summary>
        /// <returns>The <c>FormFieldOption</c> derived from the retrieved <c>object</c>.</returns>
        FormFieldOption ConvertRetrievedData(object data);

        /// <summary>
        /// Gets raw data from the <c>Service Layer</c>.
        /// </summary>
        /// <param name="filterValue">The search filter to retrieve the data.</param>
        /// <returns>The data retrieved from the <c>Service Layer</c>.</returns>
        IEnumerable<object> GetData(T searchCondition, object filterValue);

        /// <summary>
        /// parentValue defaults to empty for fields that have no parent value to filter by.
        /// </summary>
        bool ValidateData(string value, Guid? parentSourceId, string parentValue = "");

        /// <summary>
        /// Raised with an ErrorCode when retrieving or validating data fails.
        /// </summary>
        event Action<ErrorCode> Error;

        /// <summary>
        /// Holds the active search condition as a string.
        /// </summary>
        string CurrentSearchCondition { get; set; }
    }
}
