using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    /// <summary>
    /// This class will allow property changed notifications to propogate
    /// up to the CollectionChanged event. This allows a collection to redraw
    /// when a change to an item in the collection has been made.
    /// </summary>
    /// <typeparam name="T">Type for the collection</typeparam>
    public sealed class PropagatingObservableCollection<T> : ObservableCollection<T>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PropagatingObservableCollection<T>"/> class.
        /// </summary>
        public PropagatingObservableCollection()
        {
            CollectionChanged += FullObservableCollectionCollectionChanged;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PropagatingObservableCollection<T>"/> class.
        /// </summary>
        /// <param name="existingItems">Existing items to include.</param>
        public PropagatingObservableCollection(IEnumerable<T> existingItems) : base(existingItems)
        {
            // Items passed to the base constructor do not raise CollectionChanged, so their
            // PropertyChanged handlers must be attached here by hand.
            foreach (var existingItem in Items)
            {
                var notifyingItem = existingItem as INotifyPropertyChanged;
                if (notifyingItem != null)
                {
                    notifyingItem.PropertyChanged += ItemPropertyChanged;
                }
            }
            // This is subscribed after the existing items are hooked, so those items are not
            // subscribed a second time.
            CollectionChanged += FullObservableCollectionCollectionChanged;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Keeps the item subscriptions matched to the contents. Removed items are unhooked so they
        /// stop raising Replace, and added items are hooked. Both happen on a Replace, where
        /// OldItems and NewItems are both set.
        /// </summary>
        private void FullObservableCollectionCollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (var item in e.OldItems)
                {
                    var notifyingItem = item as INotifyPropertyChanged;
                    if (notifyingItem != null)
                    {
                        notifyingItem.PropertyChanged -= ItemPropertyChanged;
                    }
                }
            }
            if (e.NewItems != null)
            {
                foreach (var item in e.NewItems)
                {
                    var notifyingItem = item as INotifyPropertyChanged;
                    if (notifyingItem != null)
                    {
                        notifyingItem.PropertyChanged += ItemPropertyChanged;
                    }
                }
            }
        }

        /// <summary>
        /// A Reset carries no OldItems, so the items are unhooked here before they are cleared.
        /// </summary>
        protected override void ClearItems()
        {
            foreach (var item in Items)
            {
                var notifyingItem = item as INotifyPropertyChanged;
                if (notifyingItem != null)
                {
                    notifyingItem.PropertyChanged -= ItemPropertyChanged;
                }
            }
            base.ClearItems();
        }

        private void ItemPropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            // Raises Replace with the same object as both the old and new item, at its current
            // index. Bound views then redraw that one entry.
            var args = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, sender, sender, IndexOf((T)sender));
            OnCollectionChanged(args);
        }

        #endregion
    }
}
