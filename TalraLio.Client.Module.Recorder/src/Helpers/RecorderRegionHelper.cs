/*
 * Wraps the Prism region manager to move a view between named regions by its ViewId, activate
 * views by id, type or name, and list views that want a panel for a task. A move removes the view
 * from the source region and adds it under the same id to the target; if the target already holds
 * a view with that id, that view is activated and the removed instance is not added back. Missing
 * source or target regions make moves do nothing.
 */
using TalraLio.Client.Infrastructure.Interfaces;
using TalraLio.Client.Models;
using Microsoft.Practices.Prism.Regions;
using System;
using System.Collections.Generic;

namespace TalraLio.Client.Module.Recorder.Helpers
{
	public class RecorderRegionHelper : IRecorderRegionHelper
	{
		private readonly IRegionManager _regionManager;

		public RecorderRegionHelper(IRegionManager regionManager)
		{
			_regionManager = regionManager;
		}

		public void MoveView(IAutoHidePanelAware recorderView, string fromRegion, string toRegion)
		{
			// Nothing is added when the source region is missing or has no view with this id.
			var view = RemoveViewFromRegion(recorderView.ViewId, fromRegion);

			if (view != null)
			{
				AddViewToRegion(recorderView.ViewId, view, toRegion);
			}
		}

		public void MoveView(string viewId, string fromRegion, string toRegion)
		{
			var view = RemoveViewFromRegion(viewId, fromRegion);

			if (view != null)
			{
				AddViewToRegion(viewId, view, toRegion);
			}
		}

		public void ActivateViewInRegion(IAutoHidePanelAware recorderView, string regionName)
		{
			// When no view is registered under the id, the id itself is used as the navigation
			// target.
			var view = _regionManager.Regions[regionName].GetView(recorderView.ViewId);

			if (view != null)
			{
				_regionManager.Regions[regionName].Activate(view);
			}
			else
			{
				// Add the new view...
				_regionManager.RequestNavigate(regionName, recorderView.ViewId);
			}
		}

		public IEnumerable<IAutoHidePanelAware> GetTabAwareViewsForRegion(string region, ITaskViewModel task)
		{
			var views = _regionManager.Regions[region].Views;

			// Runs lazily: the region and its views are read only when the caller enumerates, not
			// when the method is called.
			foreach (IAutoHidePanelAware taskAwareView in views)
			{
				if (taskAwareView != null && taskAwareView.ShouldShowPanelForTask(task))
				{
					yield return taskAwareView;
				}
			}
		}

		public void ActivateViewInRegion<TView>(string regionName) where TView : class
		{
			var view = FindViewInRegion<TView>(regionName);

			if (view != null)
			{
				_regionManager.Regions[regionName].Activate(view);
			}
			else
			{
				// When no instance exists, the type is registered with the region and then
				// navigated to by its full type name.
				_regionManager.RegisterViewWithRegion(regionName, typeof(TView));
				_regionManager.RequestNavigate(regionName, new Uri(typeof(TView).FullName, UriKind.Relative));
			}
		}

		public void ActivateViewInRegion(string regionName, string viewName)
		{
			_regionManager.RequestNavigate(regionName, new Uri(viewName, UriKind.Relative));
		}

		private TView FindViewInRegion<TView>(string regionName) where TView : class
		{
			if (_regionManager.Regions.ContainsRegionWithName(regionName))
			{
				var region = _regionManager.Regions[regionName];

				foreach (var regionView in region.Views)
				{
					// Exact runtime type comparison, so a subclass of TView is not found.
					if (regionView.GetType() == typeof(TView))
					{
						return (TView)regionView;
					}
				}
			}

			return null;
		}

		private void AddViewToRegion(string viewId, object view, string regionName)
		{
			if (_regionManager.Regions.ContainsRegionWithName(regionName))
			{
				var region = _regionManager.Regions[regionName];
				var existingView = region.GetView(viewId);

				// An existing view with the same id wins and is activated; the passed view is then
				// dropped.
				if (existingView == null)
				{
					if (view != null)
					{
						region.Add(view, viewId);
					}
				}
				else
				{
					region.Activate(existingView);
				}
			}
		}

		private object RemoveViewFromRegion(string viewId, string regionName)
		{
			if (_regionManager.Regions.ContainsRegionWithName(regionName))
			{
				var region = _regionManager.Regions[regionName];
				var view = region.GetView(viewId);

				if (view != null)
				{
					region.Remove(view);
				}

				// Returns the removed view, or null when the id was absent, so MoveView knows
				// whether to add it elsewhere.
				return view;
			}

			return null;
		}
	}
}
