/*
 * Shared state and paging logic for the search view models. UpdateSearchTerm resets the results
 * and asks the data provider for page 0. Each page the provider's DataReceived event delivers is
 * added under a lock, and IsSearching is cleared, which lets Page request the next page when the
 * view reaches the end. Close reports the selection through CloseSearchCallback, then resets
 * results and paging. The lock is also handed to WPF so the bound collection may change off the UI
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using TalraLio.Client.Common.Infrastructure.Forms;
using TalraLio.Client.Common.Infrastructure.Forms.FormFieldOptions;
using TalraLio.Client.Common.Infrastructure.FormFieldOptions;

using TalraLio.Client.Common.UI.Properties;

using TalraLio.Core;
using System.Windows.Data;
using Microsoft.Practices.Prism.Mvvm;
using TalraLio.Client.Common.UI.UserSearch.Interfaces;

namespace TalraLio.Client.Common.UI.UserSearch.ViewModel
{
    public abstract class SearchViewModelBase<T> : BindableBase, ISearchViewModel where T : SearchCondition
    {
        #region Member variables

        private bool _isSearching;
        protected ObservableCollection<FormFieldOption> _currentResults;
        protected ISearchDataProvider<T> _searchDataProvider;
        protected string _searchTerm;
        protected ClientSearchFieldOption _selectedItem;
        public T SearchCondition { get; protected set; }
        protected object _currentSearchParam;
        public Action<ClientSearchFieldOption> SelectedCallBack { get; set; }
        public Action<FormFieldOption> CloseSearchCallback { get; set; }
        public int CurrentPageIndex { get; set; }
        public bool CanPageAgain { get; protected set; }
        /// <summary>
        /// Guards _currentResults, and is given to WPF through EnableCollectionSynchronization.
        /// </summary>
        private readonly object _lock;
        private int _controlIndex;

        #endregion

        #region C'tor

        protected SearchViewModelBase(ISearchDataProvider<T> provider)
        {
            _lock = new object();
            // A no-op handler keeps Error non-null, so OnError can invoke it with no subscribers.
            Error += d => { };

            if (provider == null)
            {
                throw new ArgumentNullException("provider");
            }

            // A static WPF event raised for each collection a binding registers; the handler picks
            // out this view model's results.
            BindingOperations.CollectionRegistering += OnCollectionRegistering;

            PageSize = 100; 
            _searchDataProvider = provider;
            _searchDataProvider.DataReceived += NewResultsReceived;
            _currentResults = new ObservableCollection<FormFieldOption>();
            ColumnHeader1 = Resources.ID;
            ColumnHeader2 = Resources.Name;
        }

        #endregion

        public event Action<ErrorCode> Error;

        #region Properties, INotifies etc...

        public bool ValidateData(string value, Guid? parentSourceId, string parentValue)
        {
            return _searchDataProvider.ValidateData(value, parentSourceId, parentValue);
        }

        public ClientSearchFieldOption SelectedItem
        {
            get { return _selectedItem; }
            // Raises no PropertyChanged, and every assignment, even of the same value, calls
            // SelectedCallBack.
            set
            {
                _selectedItem = value;
              
                if (SelectedCallBack != null)
                    SelectedCallBack(_selectedItem);
            }
        }

        public bool IsSearching
        {
            get { return _isSearching; }
            set
            {
                _isSearching = value;
                OnPropertyChanged(() => IsSearching);
            }
        }

        public virtual void UpdateSearchTerm(string searchTerm, object param)
        {
            IsSearching = true;
            CanPageAgain = true;
            lock (_lock)
            {
                _currentResults.Clear();
            }

            // The results were cleared, so every search starts again from the first page, and the
            // provider drops the pages it has gathered, as on Close.
            CurrentPageIndex = 0;
            _searchDataProvider.Clear();

            _selectedItem = null;
            _searchTerm = searchTerm;
            _currentSearchParam = param;


            // T needs a public parameterless constructor, or Activator throws
            // MissingMethodException at runtime.
            SearchCondition = Activator.CreateInstance<T>();
            SearchCondition.SearchTerm = searchTerm;
            SearchCondition.PageNumber = CurrentPageIndex;
            SearchCondition.PageSize = PageSize;

            _searchDataProvider.RequestData(SearchCondition, param);
        }

        public void Close()
        {
            // The callback gets the selection before it is cleared; setting SelectedItem to null
            // then calls SelectedCallBack with null.
            var callback = CloseSearchCallback;
            if (callback != null)
                callback(SelectedItem);

            SelectedItem = null;
            lock (_lock)
            {
                Items.Clear();
            }
            CurrentPageIndex = 0;
            _searchDataProvider.Clear();
        }

        public void Page()
        {
            // Pages only after a search has started, while no request is pending and the last page
            // came back full.
            if (SearchCondition != null
                && !IsSearching
                && CanPageAgain)
            {
                IsSearching = true;
                // Reuses the same condition object with the next page number, plus the search
                // parameter from the last UpdateSearchTerm.
                SearchCondition.PageNumber = ++CurrentPageIndex;
                _searchDataProvider.RequestData(SearchCondition, _currentSearchParam);
            }
        }

        public string ColumnHeader1 { get; set; }
        public string ColumnHeader2 { get; set; }

        public int ControlIndex
        {
            get { return _controlIndex; }
            set
            {
                _controlIndex = value;
                OnPropertyChanged(() => ControlIndex);
            }
        }

        public ISearchDataProvider<T> UserSearchDataProvider
        {
            get { return _searchDataProvider; }
        }

        public ObservableCollection<FormFieldOption> Items
        {
            get { return _currentResults; }
        }

        public int PageSize { get; set; }

        #endregion

        #region Database Binding Methods

        private void NewResultsReceived(IEnumerable<FormFieldOption> results)
        {
            ProcessNewResults(results);
            // Cleared only after the results are in, so Page cannot request another page while one
            // is still being added.
            IsSearching = false;
        }

      
        private void ProcessNewResults(IEnumerable<FormFieldOption> results)
        {
            AddNewResults(results);
            UnHookHandlersAndUpdateSelectedItem();
        }

        private void AddNewResults(IEnumerable<FormFieldOption> results)
        {
            var selected = _selectedItem;
            lock (_lock)
            {
                // Sorting applies only within this page, and a result equal to one already held is
                // skipped.
                foreach (var result in results.OrderBy(x => x.SortOrder))
                {
                    if (!_currentResults.Any(x => x.Equals(result)))
                    {
                        _currentResults.Add(result);
                    }
                }

                if (_currentResults.Count > 0)
                {
                    // The selection read before the loop is written back when any result is held;
                    // with none, the field is left as it is.
                    _selectedItem = selected;
                }

                // A full page means more may follow. With PageSize 100 on page 0, 100 results give
                // 100 - 0 = 100, so paging stays on. If page 1 then brings 37 new results, 137 -
                // 100 = 37, so paging stops. Skipped duplicates also lower the count.
                CanPageAgain = (_currentResults.Count - (PageSize*CurrentPageIndex)) == PageSize;
            }
        }

        private void UnHookHandlersAndUpdateSelectedItem()
        {
            // SelectedCallBack is detached while the notifications are raised, so any SelectedItem
            // assignment they trigger does not reach it; it is restored afterwards.
            var handler = SelectedCallBack;
            SelectedCallBack = null;
            OnPropertyChanged(() => SelectedItem);
            OnPropertyChanged(() => Items);
            SelectedCallBack = handler;
        }

        private void OnCollectionRegistering(object sender, CollectionRegisteringEventArgs e)
        {
            // Only this instance's results collection is synchronized with _lock.
            if (e.Collection == _currentResults)
            {
                BindingOperations.EnableCollectionSynchronization(_currentResults, _lock);
            }
        }

        #endregion

        protected void OnError(ErrorCode errorCode)
        {
            Error.Invoke(errorCode);
        }
    }
}
