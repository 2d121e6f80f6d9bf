using System;
using System.Collections.Generic;
using TalraLio.Client.Common.Infrastructure.FormFieldOptions;
using TalraLio.Core;

namespace TalraLio.Client.Common.Infrastructure.Forms
{
    /// <summary>
    /// Supplies a form field's options; they arrive through DataReceived.
    /// </summary>
    public interface IDataProvider
    {
        event Action<IEnumerable<FormFieldOption>> DataReceived;

        void RequestData();

        void RequestDataForUser(Guid userId);

        void RequestData(string parentValue);
    }

    /// <summary>
    /// A data provider that searches (users, clients, matters...) and remembers its last search.
    /// </summary>
    public interface ISearchDataProvider<T> : IDataProvider where T : SearchCondition
    {
        T LastSearchCondition { get; set; }

        string LastSuccessfulSearchTerm { get; set; }

        object LastSearchParam { get; set; }

        IList<FormFieldOption> CurrentSearchResults { get; set; }

        void Clear();

        void RequestData(T searchCondition, object param);

        bool ValidateData(string value, Guid? parentId = null, string parentValue = "");

        event Action<ErrorCode> Error;
    }
}
