using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using TalraLio.Core;

namespace TalraLio.Client.Common.Infrastructure.Virtualisation
{
    /// <summary>
    /// A read-only list whose items are loaded page by page in the background.
    /// </summary>
    public interface IVirtualisingCollection<T> : IList<T>, IList, INotifyCollectionChanged, INotifyPropertyChanged
        where T : class
    {
        event Action<ErrorCode> Error;

        event Action<int> CountChanged;

        bool IsLoading { get; set; }

        void Reload();

        IItemsProvider<T> ItemsProvider { get; }

        // IList<T> and IList both declare these: one name for callers of this interface.
        new int Count { get; }

        new T this[int index] { get; set; }

        new void Clear();

        new void RemoveAt(int index);

        new bool IsReadOnly { get; }
    }
}
