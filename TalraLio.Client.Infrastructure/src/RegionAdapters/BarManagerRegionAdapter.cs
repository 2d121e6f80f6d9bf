/*
 * Lets a DevExpress BarManager host a Prism region. Adapt listens to the region's view collection
 * and puts added BarItems straight into the target's Items. An added BarManager is rooted under
 * the target, and its bars and ribbon status bar are merged into the target. Removal undoes each
 * of these steps. MergeBars matches bars by caption, and MergeStatusBars merges the ribbon status
 * bars and drops any exception.
 */
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using DevExpress.Xpf.Bars;
using Microsoft.Practices.Prism.Regions;

namespace TalraLio.Client.Infrastructure.RegionAdapters
{
    [ExcludeFromCodeCoverage]
    public class BarManagerRegionAdapter : RegionAdapterBase<BarManager>
    {
        #region Public Methods and Operators

        public BarManagerRegionAdapter(IRegionBehaviorFactory regionBehaviorFactory) : base(regionBehaviorFactory)
        {
        }

        #endregion


        #region Methods

        protected override IRegion CreateRegion()
        {
            // An AllActiveRegion treats every added view as active, so each view stays merged
            // until it is removed.
            return new AllActiveRegion();
        }

        protected override void Adapt(IRegion region, BarManager regionTarget)
        {
            region.Views.CollectionChanged += (s, e) =>
            {
                // Checked on every change because the handler captures regionTarget; with a null
                // target every change does nothing. Only Add and Remove are handled, so Replace,
                // Move and Reset leave the target as it is.
                if (regionTarget == null) return;
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        foreach (object newItem in e.NewItems)
                        {
                            // Views that are neither a BarItem nor a BarManager are ignored.
                            if (newItem is BarItem)
                            {
                                regionTarget.Items.Add(newItem as BarItem);
                            }
                            else if (newItem is BarManager)
                            {
                                var barManager = newItem as BarManager;
                                // Makes the target the logical root of the nested manager before
                                // its bars are merged; the Remove branch sets that root back to
                                // null.
                                DevExpress.Xpf.Bars.Native.LogicalTreeWrapper.SetRoot(barManager, regionTarget);
                                MergeBars(regionTarget,barManager);
                                MergeStatusBars(regionTarget, barManager);
                            }
                        }
                        break;
                    case NotifyCollectionChangedAction.Remove:
                        foreach (object oldItem in e.OldItems)
                        {
                            if (oldItem is BarItem)
                            {
                                var barItem = oldItem as BarItem;
                                // The Contains check makes removing an item that is not in the
                                // target do nothing.
                                if (regionTarget.Items.Contains(barItem))
                                {
                                    regionTarget.Items.Remove(barItem);
                                }
                            }
                            else if (oldItem is BarManager)
                            {
                                var barManager = oldItem as BarManager;
                                DevExpress.Xpf.Bars.Native.LogicalTreeWrapper.SetRoot(barManager, null);
                                MergeBars(regionTarget, barManager,true);
                                MergeStatusBars(regionTarget, barManager, true);
                            }
                        }
                        break;
                }
            };
        }

        /// <summary>
        /// Compares each bar of the incoming manager by Caption with every bar of the target, and
        /// merges each match, or unmerges it when unmerge is true. For example, if the target has
        /// Main and the incoming manager has Main and Extra, Main is merged into the target's Main.
        /// Extra matches nothing, so it is added to the target's Bars.
        /// </summary>
        private static void MergeBars(BarManager targetBarManager, BarManager newBarManager, bool unmerge = false)
        {
            foreach (var bar in newBarManager.Bars)
            {
                bool foundDeclared = false;
                foreach (var targetBar in targetBarManager.Bars)
                {
                    if (bar.Caption == targetBar.Caption)
                    {
                        if (unmerge)
                        {
                            targetBar.UnMerge(bar);
                        }
                        else
                        {
                            targetBar.Merge(bar);
                        }
                        // When several target bars share the caption, each of them receives the
                        // merge.
                        foundDeclared = true;
                    }
                }
                if (!foundDeclared)
                {
                    // When unmerging, a bar with no caption match is removed from the target's
                    // Bars instead of being added.
                    if (unmerge)
                    {
                        targetBarManager.Bars.Remove(bar);
                    }
                    else
                    {
                        targetBarManager.Bars.Add(bar);
                    }
                }
            }
        }

        private static void MergeRibbons(BarManager regionTarget, BarManager bm, bool unmerge = false)
        {
            try
            {
                var mergingRibbon = BarManagerHelper.GetRibbonControl(bm);
                var targetRibbon = BarManagerHelper.GetRibbonControl(regionTarget);

                if (mergingRibbon != null && targetRibbon != null)
                {
                    if (unmerge)
                    {
                        targetRibbon.UnMerge(mergingRibbon);
                    }
                    else
                    {
                        targetRibbon.Merge(mergingRibbon);
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Gets the ribbon status bar of each manager and merges or unmerges only when both exist.
        /// Any exception is caught and dropped, so the collection change handler keeps going.
        /// </summary>
        private static void MergeStatusBars(BarManager regionTarget, BarManager bm, bool unmerge = false)
        {
            try
            {
                var mergingStatusBar = BarManagerHelper.GetRibbonStatusBar(bm);
                var targetStatusBar = BarManagerHelper.GetRibbonStatusBar(regionTarget);

                if (mergingStatusBar != null && targetStatusBar != null)
                {
                    if (unmerge)
                    {
                        targetStatusBar.UnMerge(mergingStatusBar);
                    }
                    else
                    {
                        targetStatusBar.Merge(mergingStatusBar);
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }

        #endregion
    }
}
