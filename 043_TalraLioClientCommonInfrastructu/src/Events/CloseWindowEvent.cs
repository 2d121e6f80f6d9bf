using System;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    /// <summary>
    /// A flags value, so a target can name both windows; AllWindows is the two bits together.
    /// </summary>
    [Flags]
    public enum CloseWindowTarget
    {
        NowWindow = 0x1,
        ProfilerWindow = 0x2,        
        AllWindows = NowWindow | ProfilerWindow,
        // The task window opened from the task list (041 re-enables Open when it closes), and the
        // name 066's task manager gives the Now window.
        OpenTaskWindow = 0x4,
        NowTaskWindow = NowWindow
    }

    public class CloseWindowEventArgs
    {

        #region Public Constructors

        /// <summary>
        /// Target is fixed once constructed.
        /// </summary>
        public CloseWindowEventArgs(CloseWindowTarget target)
        {
            Target = target;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the Target window to be closed or need additional managment
        /// </summary>
        public CloseWindowTarget Target { get; private set; }

        #endregion
    }

    public class CloseWindowEvent : PubSubEvent<CloseWindowEventArgs>
    {
    }
}
