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
        // The task window under the names 041 (it re-enables Open when the window closes) and
        // 066's task manager give it: one window, the Now window.
        OpenTaskWindow = NowWindow,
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
