/*
 * Defers Prism view registration until a recorder context is actually loaded. Registrations are
 * recorded per context as region-and-view pairs. LoadViews registers each pair of a context with
 * the Prism region manager once. A view already registered into a region by an earlier context is
 * skipped, and a context that has been loaded is never processed again. Nothing is ever
 * unregistered.
 */
using Microsoft.Practices.Prism.Regions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TalraLio.Client.Common.Infrastructure
{
    public class RegionView
    {
        public string RegionName { get; set; }

        public Type View { get; set; }
    }

    public class RecorderRegionManager : IRecorderRegionManager
    {
        private readonly IRegionManager _regionManager;
        /// <summary>
        /// Pending region-and-view pairs per context; duplicates within one context are not added.
        /// </summary>
        private readonly Dictionary<RecorderContext, List<RegionView>> _contextRegionViews = new Dictionary<RecorderContext, List<RegionView>>();
        /// <summary>
        /// Views already passed to Prism, by region name, shared across all contexts.
        /// </summary>
        private readonly Dictionary<string, List<Type>> _loadedViews = new Dictionary<string, List<System.Type>>();
        /// <summary>
        /// Contexts already loaded, so repeated LoadViews calls return early.
        /// </summary>
        private readonly List<RecorderContext> _loadedContext = new List<RecorderContext>();

        public RecorderRegionManager(IRegionManager regionManager)
        {
            _regionManager = regionManager;
        }

        /// <summary>
        /// Passing no contexts records nothing.
        /// </summary>
        public void RegisterViewWithRegion(string regionName, Type viewType, params RecorderContext[] contexts)
        {
            foreach (var context in contexts)
            {
                if (!_contextRegionViews.ContainsKey(context))
                {
                    _contextRegionViews[context] = new List<RegionView>();
                }

                var regionView = _contextRegionViews[context].SingleOrDefault(x => x.RegionName == regionName && x.View == viewType);
                if (regionView == null)
                {
                    _contextRegionViews[context].Add(new RegionView { RegionName = regionName, View = viewType });
                }
            }
        }

        public void LoadViews(RecorderContext context)
        {
            if (_loadedContext.Exists(x => x == context))
            {
                return;
            }

            // A context that never had views registered (nothing in the recorder registers any for
            // Proofreading) has none to load.
            if (!_contextRegionViews.TryGetValue(context, out var viewsToLoad))
            {
                return;
            }

            foreach (var regionViewToLoad in viewsToLoad)
            {
                if (!_loadedViews.ContainsKey(regionViewToLoad.RegionName))
                {
                    _loadedViews[regionViewToLoad.RegionName] = new List<Type>();
                }

                var regionLoadedViews = _loadedViews[regionViewToLoad.RegionName];
                // If view V in region R is registered for contexts A and B, loading A registers
                // it. Loading B then finds V in R's list and does not register it a second time.
                var viewToLoad = regionLoadedViews.FirstOrDefault(x => x == regionViewToLoad.View);
                if (viewToLoad == null)
                {
                    _regionManager.RegisterViewWithRegion(regionViewToLoad.RegionName, regionViewToLoad.View);
                    regionLoadedViews.Add(regionViewToLoad.View);
                }
            }

            // The context is marked only after all its views are handled; a context that had
            // nothing registered returns early above and is never marked.
            _loadedContext.Add(context);
        }
    }
}
