using System;

namespace TalraLio.Client.Common.Infrastructure
{
    /// <summary>
    /// Registers views with regions per recorder context and loads them when a context is entered.
    /// </summary>
    public interface IRecorderRegionManager
    {
        void RegisterViewWithRegion(string regionName, Type viewType, params RecorderContext[] contexts);

        void LoadViews(RecorderContext context);
    }
}
