using System;
using System.Windows.Input;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    /// <summary>
    /// Shows the wait cursor until Dispose, which restores the earlier cursor.
    /// </summary>
    public class WaitCursor : IWaitCursor, IDisposable
    {
        private readonly Cursor _previousCursor;

        public WaitCursor()
        {
            _previousCursor = Mouse.OverrideCursor;
            Mouse.OverrideCursor = Cursors.Wait;
        }

        public void Dispose()
        {
            Mouse.OverrideCursor = _previousCursor;
        }
    }
}
