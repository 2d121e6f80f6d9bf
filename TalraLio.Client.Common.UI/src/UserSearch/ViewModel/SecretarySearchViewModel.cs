/*
 * User search view model that sends its own search condition and passes data provider errors on.
 * Each search resets results and paging as the base does, but builds a UserSearchCondition with
 * UserType set to -2. Every provider Error is raised again through the base Error event.
 */
using System;
using System.Collections.ObjectModel;

using TalraLio.Client.Common.Infrastructure.Forms;
using TalraLio.Client.Common.Infrastructure.FormFieldOptions;

using TalraLio.Client.Common.UI.Properties;

using TalraLio.Core;

namespace TalraLio.Client.Common.UI.UserSearch.ViewModel
{
    public class SecretarySearchViewModel : SearchViewModelBase<UserSearchCondition>
    {
        public SecretarySearchViewModel(ISearchDataProvider<UserSearchCondition> provider) : base(provider)
        {
            ColumnHeader1 = Resources.Name;
            ColumnHeader2 = Resources.Department;

            provider.Error += OnSearchDataProviderError;
        }

        public override void UpdateSearchTerm(string searchTerm, object param)
        {
            IsSearching = true;
            CanPageAgain = true;
            // A fresh collection replaces the old one, and the view binds it when the Items change
            // is raised after results arrive.
            _currentResults = new ObservableCollection<FormFieldOption>();

            CurrentPageIndex = 0;
            _searchDataProvider.Clear();

            _selectedItem = null;
            _searchTerm = searchTerm;
            _currentSearchParam = param;
            SearchCondition = new UserSearchCondition
            {
                SearchTerm = searchTerm,
                PageNumber = CurrentPageIndex,
                PageSize = PageSize,
                UserType = -2
                
            };

            _searchDataProvider.RequestData(SearchCondition, param);
        }

        private void OnSearchDataProviderError(ErrorCode errorCode)
        {
            OnError(errorCode);
        }

    }
}
