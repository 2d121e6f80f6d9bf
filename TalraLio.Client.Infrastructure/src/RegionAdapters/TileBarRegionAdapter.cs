/*
 * Lets a DevExpress TileBar host a Prism region. Added TileBarItem views go into the target's
 * Items. An added TileBar is emptied into the target, and its items are moved over in their
 * original order. Removing a TileBarItem view takes it out of the target.
 */
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using DevExpress.Xpf.Navigation;
using Microsoft.Practices.Prism.Regions;

namespace TalraLio.Client.Infrastructure.RegionAdapters
{
    [ExcludeFromCodeCoverage]
    public class TileBarRegionAdapter : RegionAdapterBase<TileBar>
    {
        public TileBarRegionAdapter(IRegionBehaviorFactory regionBehaviorFactory)
            : base(regionBehaviorFactory)
        {
        }

        protected override IRegion CreateRegion()
        {
            return new AllActiveRegion();
        }

        protected override void Adapt(IRegion region, TileBar regionTarget)
        {
            region.Views.CollectionChanged += (s, e) =>
            {
                // With a null target every change is ignored, and only Add and Remove are acted
                // on.
                if (regionTarget == null) return;

                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        foreach (object newItem in e.NewItems)
                        {
                            if (newItem is TileBarItem)
                            {
                                regionTarget.Items.Add(newItem as TileBarItem);
                            }

                            else if (newItem is TileBar)
                            {
                                var filterBar = newItem as TileBar;
                                // Takes each item from index 0 and removes it from the source
                                // before adding it, so no collection changes while it is being
                                // enumerated and no item is in both bars at once. For example, a
                                // source holding A, B and C loops three times, leaving the source
                                // empty and the target ending in A, B, C.
                                while (filterBar.Items.Count > 0)
                                {
                                    var item = filterBar.Items[0];
                                    filterBar.Items.Remove(item);
                                    regionTarget.Items.Add(item);
                                }
                            }


                        }
                        break;
                    case NotifyCollectionChangedAction.Remove:
                        foreach (object oldItem in e.OldItems)
                        {
                            // Removal acts only on TileBarItem views, so a removed TileBar leaves
                            // the items it gave the target in place.
                            if (oldItem is TileBarItem)
                            {
                                var tileBarItem = oldItem as TileBarItem;
                                if (regionTarget.Items.Contains(tileBarItem))
                                {
                                    regionTarget.Items.Remove(tileBarItem);
                                }
                            }
                        }
                        break;


                }
            };
        }
    }
}
