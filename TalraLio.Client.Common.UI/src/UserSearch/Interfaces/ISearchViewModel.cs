/*
 * Contract for a search view model: callers pass search terms with a parameter, request another
 * page and close it. Callbacks deliver the selected option or the option given on close, the Error
 * event reports an ErrorCode, and ValidateData checks a value against an optional parent source.
 */
using System;
using TalraLio.Client.Common.Infrastructure.FormFieldOptions;
using TalraLio.Client.Common.Infrastructure.Forms.FormFieldOptions;
using TalraLio.Core;

namespace TalraLio.Client.Common.UI.UserSearch.Interfaces
{
    public interface ISearchViewModel
    {
        void UpdateSearchTerm(string searchTerm, object param);

        void Page();

        void Close();

        Action<FormFieldOption> CloseSearchCallback { get; set; }

        ClientSearchFieldOption SelectedItem { get; set; }

        Action<ClientSearchFieldOption> SelectedCallBack { get; set; }

        bool IsSearching { get; set; }
        string ColumnHeader1 { get; set; }
        string ColumnHeader2 { get; set; }
        int ControlIndex { get; set; }
        bool ValidateData(string value, Guid? parentSourceId, string parentValue);

        event Action<ErrorCode> Error;
    }
}
