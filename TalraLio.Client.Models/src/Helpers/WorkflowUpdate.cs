using System;

namespace TalraLio.Client.Models.Helpers
{
    /// <summary>
    /// Helper class that automatically ends a workflow single notification when disposed.
    /// </summary>
    public class WorkflowUpdate : IDisposable
    {
        #region Members

        /// <summary>
        /// Disposing this object hands it back to the owner through the callback, so the owner can
        /// end the notification.
        /// </summary>
        private readonly Action<IDisposable> _removeCallback;

        #endregion

        #region Constructor

        public WorkflowUpdate(Action<IDisposable> removeCallback)
        {
            _removeCallback = removeCallback;
        }

        #endregion

        #region Methods

        public void Dispose()
        {
            // Each Dispose call invokes the callback again; nothing guards against a second call.
            _removeCallback(this);
        }

        #endregion
    }
}
