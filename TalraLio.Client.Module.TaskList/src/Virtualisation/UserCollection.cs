/*
 * Pages users from a user service into a virtualising collection. UserProvider keeps one search
 * condition that its filter methods change and every page request reuses. A search-term change
 * raises an event that makes UserCollection cancel pending loads and clear itself. A
 * communications failure during a page request marks the provider offline, and the collection then
 * stops populating pages until the session reports Connected.
 */
using TalraLio.Client.API.Model;
using TalraLio.Client.Common.Infrastructure.Presentation;
using TalraLio.Client.Common.Infrastructure.Virtualisation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace TalraLio.Client.Module.TaskList.Virtualisation
{
    public class UserCollection : VirtualisingCollection<User>, IUserCollection
    {
        private int _countDelta;

        public UserCollection(IUserProvider itemsProvider, TaskScheduler taskScheduler, IApplicationDispatcherWrapper dispatcher)
            : base(itemsProvider, taskScheduler, dispatcher)
        {
            itemsProvider.SearchTermChanged += OnSearchTermChanged;
        }

        public override bool Remove(User user)
        {
            return RemoveInternal(user);
        }

        protected override void PopulatePage(int pageNumber)
        {
            if (((IUserProvider)ItemsProvider).IsOnline)
            {
                base.PopulatePage(pageNumber);
            }
        }

        /// <summary>
        /// _countDelta counts increments announced through IncrementCountDelta. If a pending delta
        /// equals the reported delta, the notification is skipped once, and any pending delta is
        /// reset after one check. Example: two increments give 2; a reported delta of 2 is
        /// suppressed while 3 fires, and either way the counter returns to 0.
        /// </summary>
        protected override bool ShouldFireCountChanged(int countDelta)
        {
            var shouldFire = true;
            if (_countDelta > 0)
            {
                if (_countDelta == countDelta)
                {
                    shouldFire = false;
                }
                _countDelta = 0;
            }

            return shouldFire;
        }

        public void IncrementCountDelta()
        {
            _countDelta++;
        }

        /// <summary>
        /// Cancels in-flight page loads, drops pending increments, then clears the collection on
        /// the dispatcher.
        /// </summary>
        private void OnSearchTermChanged(string searchTerm)
        {
            _tokenSource?.Cancel();
            _countDelta = 0;
            Dispatcher.Invoke(Clear);
        }
    }

    public class UserProvider : IUserProvider
    {
        /// <summary>
        /// Starts with an empty handler, so ApplyFilter can raise it without a null check.
        /// </summary>
        public event Action<string> SearchTermChanged = d => { };

        public const int DefaultPageSize = 50;
        public const int MinimumPageSize = 5;
        public const string PageSizeAppSettingName = "PageSize";

        private readonly API.Services.Interfaces.IUserService _userService;
        private readonly Core.UserSearchCondition _searchCondition;
        private int _count;

        public int PageSize { get; set; }
        public bool IsOnline { get; private set; }

        public int Count => _count;

        public UserProvider(Common.Configuration.IConfigEditor configEditor, API.ISession session)
        {
            session.ConnectionStatusChanged += OnConnectionStatusChanged;
            _userService = session.GetService<API.Services.Interfaces.IUserService>();
            PageSize = GetPageSize(configEditor);
            IsOnline = true;
            // The condition copies PageSize once; later changes to PageSize do not reach it.
            _searchCondition = new Core.UserSearchCondition { PageSize = PageSize };
        }

        public IList<User> GetPagedItems(int pageNumber)
        {
            _searchCondition.PageNumber = pageNumber;
            try
            {
                // The out argument refreshes Count with the total the service reports.
                return _userService.GetUsers(_searchCondition, NetCommon.UserSearchType.All, out _count).ToList();
            }
            catch (API.ApiException apiException)
            {
                // Only this error code marks the provider offline; every ApiException is rethrown
                // to the caller.
                if (apiException.ErrorCode == Core.ErrorCode.CommsFailThrowable)
                {                    
                    IsOnline = false;
                }
                throw;
            }
        }

        public void ApplyFilter(NetCommon.TalraLioUserType userType)
        {
            _searchCondition.UserType = (int)userType;
        }

        public void ApplyFilter(string searchTerm)
        {
            _searchCondition.SearchTerm = searchTerm;
            SearchTermChanged(searchTerm);
        }

        public void ApplyFilter(IEnumerable<Guid> excludedUsers)
        {
            _searchCondition.ExcludedUserIds = excludedUsers.ToList();
        }

        private static int GetPageSize(Common.Configuration.IConfigEditor configEditor)
        {
            // A missing or non-numeric setting gives 50. Values of 0 or below give 50, 1 to 5 give
            // 5, and larger values are used as they are. Example: "3" gives 5, "-1" gives 50,
            // "120" gives 120.
            if (int.TryParse(configEditor.GetAppSetting(PageSizeAppSettingName), out var pageSize))
            {
                if (pageSize <= MinimumPageSize)
                {
                    if (pageSize <= 0)
                    {
                        return DefaultPageSize;
                    }
                    return MinimumPageSize;
                }
                return pageSize;
            }
            return DefaultPageSize;
        }

        private void OnConnectionStatusChanged(object sender, API.Comms.Session.ConnectionStatusChangedArgs args)
        {
            // Only a Connected status changes the flag; going offline is detected in GetPagedItems
            // instead.
            if (args.ConnectionStatus == API.ConnectionStatus.Connected)
            {
                IsOnline = true;
            }
        }
    }
}
