using System;
using System.Windows.Input;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    /// <summary>
    /// Shows the wait cursor until Dispose, which sets the arrow rather than the earlier cursor.
    /// </summary>
    public class WaitCursor : IWaitCursor, IDisposable
    {
        public WaitCursor()
        {
            Mouse.OverrideCursor = Cursors.Wait;
        }

        public void Dispose()
        {
            Mouse.OverrideCursor = Cursors.Arrow;
        }
    }
}
