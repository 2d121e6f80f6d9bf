using System.Collections.Generic;
using TalraLio.Client.Infrastructure.Interfaces;
using TalraLio.Client.Models;

namespace TalraLio.Client.Module.Recorder.Helpers
{
    public interface IRecorderRegionHelper
    {
        /// <summary>
        /// Moves the specified view between regions.
        /// </summary>
        /// <param name="recorderView">The recorder view to move.</param>
        /// <param name="fromRegion">The region to move this view from.</param>
        /// <param name="toRegion">The region to move this view to.</param>
        void MoveView(IAutoHidePanelAware recorderView, string fromRegion, string toRegion);

        /// <summary>
        /// Moves the specified view between regions.
        /// </summary>
        /// <param name="viewId">The type name of the view to move.</param>
        /// <param name="fromRegion">The region to move this view from.</param>
        /// <param name="toRegion">The region to move this view to.</param>
        void MoveView(string viewId, string fromRegion, string toRegion);

        /// <summary>
        /// Activates the specified view in the named region 
        /// as long as it's a recorder region.
        /// </summary>
        /// <param name="regionName">The region to contain the view.</param>
        /// <param name="recorderView">The view to move.</param>
        void ActivateViewInRegion(IAutoHidePanelAware recorderView, string regionName);

        /// <summary>
        /// Finds the view by its type and activates it in the named region.
        /// </summary>
        void ActivateViewInRegion<TView>(string regionName) where TView : class;

        /// <summary>
        /// Finds the view by name and activates it in the named region.
        /// </summary>
        void ActivateViewInRegion(string regionName, string viewName);

        /// <summary>
        /// Returns the views in the region that should show as tabs for the given task.
        /// </summary>
        IEnumerable<IAutoHidePanelAware> GetTabAwareViewsForRegion(string region, ITaskViewModel task);
    }
}
