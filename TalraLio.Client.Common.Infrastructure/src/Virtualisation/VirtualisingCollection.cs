/*
 * A read-only list that loads items page by page from an IItemsProvider on a task scheduler and
 * announces each result as a Reset on the dispatcher. Reading Count or an unloaded item starts a
 * background load and returns at once, with 0 or null. Bound controls see real values after the
 * Reset makes them read again. Only one load runs at a time. A change in the provider's total
 * between loads raises CountChanged and clears everything, unless ShouldFireCountChanged refuses.
 * Every mutating member throws except RemoveInternal for derived classes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using TalraLio.Client.API;
using TalraLio.Client.Common.Infrastructure.Presentation;
using TalraLio.Core;

namespace TalraLio.Client.Common.Infrastructure.Virtualisation
{
    public class VirtualisingCollection<T> : IVirtualisingCollection<T>
    where T : class
    {
        #region Public Events

        /// <summary>
        /// Each event starts with an empty handler, so it can be raised without a null check.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        public event NotifyCollectionChangedEventHandler CollectionChanged = delegate { };

        public event Action<ErrorCode> Error = delegate { }; 

        public event Action<int> CountChanged = delegate { };

        #endregion

        #region Protected Fields

        /// <summary>
        /// One slot per item in the total; null marks an item not loaded yet. The list itself is
        /// null until a page arrives and again after Clear.
        /// </summary>
        protected List<T> _items;
        protected readonly object _lock = new object();
        protected Task _task;
        protected CancellationTokenSource _tokenSource;
        protected readonly IApplicationDispatcherWrapper Dispatcher;

        #endregion

        #region Private Fields

        /// <summary>
        /// -1 means the total is unknown. The next Count read sets it to 0 and starts loading page
        /// 0, whose result stores the real total.
        /// </summary>
        private int _count = -1;
        private bool _isLoading;
        private readonly TaskScheduler _taskScheduler;

        #endregion

        #region Public Constructor

        public VirtualisingCollection(IItemsProvider<T> itemsProvider, TaskScheduler taskScheduler, IApplicationDispatcherWrapper dispatcher)
        {
            ItemsProvider = itemsProvider;
            _taskScheduler = taskScheduler;
            Dispatcher = dispatcher;
        }

        #endregion

        #region Public Properties

        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;
                // Raised on the thread that sets it, which during a load is the task's thread.
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName: nameof(IsLoading)));
            }
        }

        public void Reload()
        {
            Clear();
        }

        public IItemsProvider<T> ItemsProvider { get; }

        #endregion

        #region IList<T> Members

        public virtual int Count
        {
            get
            {
                lock (_lock)
                {
                    if (_count == -1)
                    {
                        _count = 0;
                        // The load runs in the background, so this first read returns 0.
                        PopulatePage(0);
                    }
                    return _count;
                }
            }
        }

        public virtual T this[int index]
        {
            get
            {
                T item;
                lock (_lock)
                {
                    if (_items == null || index >= _items.Count)
                    {
                        item = default(T);
                    }
                    else if (_items[index] == null)
                    {
                        // For example, with a PageSize of 50, index 120 is on page 2.
                        int pageNumber = index / ItemsProvider.PageSize;
                        // The slot is usually still null after this call and is filled by the
                        // load, unless the scheduler ran that load on this thread. The lock can be
                        // re-entered, so that case does not block.
                        PopulatePage(pageNumber);
                        item = _items?[index];
                    }
                    else
                    {
                        item = _items[index];
                    }
                }

                return item;
            }
            set { throw new NotSupportedException(); }
        }

        public int IndexOf(T item)
        {
            // Always reports not found; no search is made.
            return -1;
        }

        public IEnumerator<T> GetEnumerator()
        {
            // Count is read on each step, and unloaded slots start a load and yield null. On a
            // fresh collection this yields nothing and only starts loading page 0.
            for (int i = 0; i < Count; i++)
            {
                yield return this[i];
            }
        }

        public virtual void Clear()
        {
            lock (_lock)
            {
                _items = null;
                // Unknown again, so the next Count read reloads from page 0. The Reset below is
                // raised on the caller's thread, not through the dispatcher.
                _count = -1;
            }

            CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public void Add(T item)
        {
            throw new NotSupportedException();
        }

        public void Insert(int index, T item)
        {
            throw new NotSupportedException();
        }

        public virtual bool Remove(T item)
        {
            throw new NotSupportedException();
        }

        public void RemoveAt(int index)
        {
            throw new NotSupportedException();
        }

        public bool Contains(T item)
        {
            throw new NotSupportedException();
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            throw new NotSupportedException();
        }

        public bool IsReadOnly => true;

        #endregion

        #region IList Members

        public bool IsFixedSize => false;

        public object SyncRoot => this;

        public bool IsSynchronized => false;

        object IList.this[int index]
        {
            get { return this[index]; }
            set { throw new NotSupportedException(); }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public int Add(object value)
        {
            throw new NotSupportedException();
        }

        public bool Contains(object value)
        {
            throw new NotSupportedException();
        }

        public int IndexOf(object value)
        {
            return IndexOf((T)value);
        }

        public void Insert(int index, object value)
        {
            throw new NotSupportedException();
        }

        public void Remove(object value)
        {
            throw new NotSupportedException();
        }

        public void CopyTo(Array array, int index)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region Protected Methods

        protected virtual void PopulatePage(int pageNumber)
        {
            // A request made while another load is still running is dropped, not queued; that page
            // loads when it is next read after the Reset.
            if (_task == null || _tokenSource.IsCancellationRequested || _task.IsCompleted)
            {
                IsLoading = true;
                _tokenSource = new CancellationTokenSource();
                _task = new Task(() => PopulatePage(pageNumber, _tokenSource.Token));
                _task.Start(_taskScheduler);
            }
        }

        private void PopulatePage(int pageNumber, CancellationToken token)
        {
            if (token.IsCancellationRequested)
            {
                IsLoading = false;
                return;
            }

            IList<T> page;
            // 0 on the first load, which then skips the change check below.
            int originalCount = _count;

            try
            {
                // The provider is called outside the lock.
                page = ItemsProvider.GetPagedItems(pageNumber);
            }
            catch (ApiException e)
            {
                if (!token.IsCancellationRequested)
                {
                    IsLoading = false;
                    Error(e.ErrorCode);
                    // After a failed connection the collection is cleared, so the next Count read
                    // tries again from page 0.
                    if (e.ErrorCode == ErrorCode.FailedToConnect)
                    {
                        Dispatcher.Invoke(Clear);
                    }
                }

                return;
            }

            if (!token.IsCancellationRequested)
            {
                lock (_lock)
                {
                    // Example: 120 items were known and the provider now reports 125; the delta of
                    // 5 is passed to ShouldFireCountChanged.
                    _count = ItemsProvider.Count;
                    if (originalCount > 0 && originalCount != _count)
                    {
                        if (ShouldFireCountChanged(_count - originalCount))
                        {
                            IsLoading = false;
                            CountChanged(_count);
                            // Clear needs _lock, which is held here; running it through Task.Run
                            // lets this method return and release the lock before the dispatcher
                            // runs Clear.
                            Task.Run(() => Dispatcher.Invoke(Clear));
                            return;
                        }

                        // Count has changed so nothing we have is valid.
                        _items = null;
                    }
                    
                    // First slot of this page: page 2 with a PageSize of 50 fills slots 100 to
                    // 149.
                    int lower = pageNumber * ItemsProvider.PageSize;
                    
                    if (_items == null)
                    {
                        _items = new List<T>(_count);
                        for (int i = 0; i < _count; i++)
                        {
                            _items.Add(null);
                        }
                    }
                    
                    foreach (T item in page)
                    {
                        _items[lower++] = item;
                    }
                }

                if (!token.IsCancellationRequested)
                {
                    // Raised after the lock is released, because handlers re-read Count and items,
                    // which take the lock.
                    FireCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                    IsLoading = false;
                }
            }
        }

        /// <summary>
        /// By default any change in the total clears everything. Returning false instead discards
        /// the loaded pages and keeps only the page just fetched, in slots sized to the new total.
        /// </summary>
        protected virtual bool ShouldFireCountChanged(int countDelta)
        {
            return true;
        }

        protected void FireCollectionChanged(NotifyCollectionChangedEventArgs args)
        {
            Dispatcher.Invoke(() => CollectionChanged(this, args));
        }
        
        protected bool RemoveInternal(T item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            lock (_lock)
            {
                if (_items == null)
                {
                    return false;
                }

                // Matches by reference, since T is a class.
                int index = _items.FindIndex(x => x == item);
                if (index == -1)
                {
                    return false;
                }

                _items.RemoveAt(index);
                // The local total is now one below ItemsProvider.Count. Unless the provider's
                // count drops too, the next page load sees the difference and goes through
                // ShouldFireCountChanged.
                _count = _items.Count;
                FireCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index));

                return true;
            }
        }

        #endregion
    }
}
