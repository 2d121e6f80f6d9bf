/*
 * Lets a RibbonMergeControl host a Prism region whose views are ribbons. Added RibbonControl views
 * are merged into every RibbonControl among the direct visual children of the merge control's
 * visual parent. Removed views are unmerged from those same ribbons.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using TalraLio.Client.Infrastructure.Controls;
using DevExpress.Xpf.Ribbon;
using Microsoft.Practices.Prism.Regions;

namespace TalraLio.Client.Infrastructure.RegionAdapters
{
    [ExcludeFromCodeCoverage]
    public class RibbonMergeControlRegionAdapter : RegionAdapterBase<RibbonMergeControl>
    {
        #region Public Methods and Operators

        public RibbonMergeControlRegionAdapter(IRegionBehaviorFactory regionBehaviorFactory) : base(regionBehaviorFactory)
        {
        }

        #endregion


        #region Methods

        protected override void Adapt(IRegion region, RibbonMergeControl regionTarget)
        {
            region.Views.CollectionChanged += (s, e) =>
            {
                if (regionTarget == null) return;
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:                       
                        // OfType drops views that are not a RibbonControl. Replace, Move and Reset
                        // changes are not handled.
                        var ribbons = e.NewItems.OfType<RibbonControl>().ToList();
                        MergeRibbonsToParent(regionTarget, ribbons);
                        break;
                    case NotifyCollectionChangedAction.Remove:
                        ribbons = e.OldItems.OfType<RibbonControl>().ToList();
                        MergeRibbonsToParent(regionTarget, ribbons, true);
                        break;
                }
            };
        }

        private static void MergeRibbonsToParent(RibbonMergeControl regionTarget, List<RibbonControl> ribbons, bool unMerge = false)
        {
            // Nothing happens when the list is empty or the merge control has no visual parent
            // yet, such as before it enters the visual tree, and the change is not retried later.
            if (ribbons.Any())
            {
                var parent = VisualTreeHelper.GetParent(regionTarget);
                if (parent != null)
                {
                    for (var i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
                    {
                        // For example, if the parent holds a RibbonControl and the
                        // RibbonMergeControl, the RibbonControl child merges every ribbon in the
                        // list. A child that is not a RibbonControl is skipped.
                        var grandParent = VisualTreeHelper.GetChild(parent, i) as RibbonControl;
                        if (grandParent != null)
                        {
                            foreach (var mergeRibbon in ribbons)
                            {
                                if (unMerge)
                                {
                                    grandParent.UnMerge(mergeRibbon);
                                }
                                else
                                {
                                    grandParent.Merge(mergeRibbon);
                                }
                            }
                        }
                    }
                }
            }
        }

        protected override IRegion CreateRegion()
        {
            return new AllActiveRegion();
        }

        #endregion

        
    }
}
