/*
 * View models for user searches that differ from the base only in headers and query. Both show
 * Name and Department headers. Each search builds a UserSearchCondition that excludes disabled
 * users, then follows the base's reset-then-request steps.
 */
using System;
using System.Collections.ObjectModel;
using TalraLio.Client.Common.Infrastructure.Forms;
using TalraLio.Client.Common.UI.Properties;
using TalraLio.Core;
using TalraLio.Client.Common.Infrastructure.FormFieldOptions;
namespace TalraLio.Client.Common.UI.UserSearch.ViewModel
{
    public class AuthorSearchViewModel : SearchViewModelBase<UserSearchCondition>
    {
        public AuthorSearchViewModel(ISearchDataProvider<UserSearchCondition> provider) : base(provider)
        {
            ColumnHeader1 = Resources.Name;
            ColumnHeader2 = Resources.Department;
        }

        public override void UpdateSearchTerm(string searchTerm, object param)
        {
            IsSearching = true;
            CanPageAgain = true;
            // Swaps in a new results collection rather than clearing the old one under the lock.
            // The view picks it up when the Items change is raised after results arrive, and the
            // base's registering hook synchronizes it once WPF registers it.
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
                ExcludeDisabledUsers = true
            };

            // Page 0 is requested here; later pages come from Page, which reuses this condition
            // with a higher page number.
            _searchDataProvider.RequestData(SearchCondition, param);
        }
    }

    public class UserFormTemplatesSearchViewModel : SearchViewModelBase<UserSearchCondition>
    {
        public UserFormTemplatesSearchViewModel(ISearchDataProvider<UserSearchCondition> provider) : base(provider)
        {
            ColumnHeader1 = Resources.Name;
            ColumnHeader2 = Resources.Department;
        }

        public override void UpdateSearchTerm(string searchTerm, object param)
        {
            IsSearching = true;
            CanPageAgain = true;
            // Same reset and request steps as AuthorSearchViewModel.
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
                ExcludeDisabledUsers = true
            };

            _searchDataProvider.RequestData(SearchCondition, param);
        }
    }
}
