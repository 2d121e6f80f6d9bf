/*
 * Hands out a new WaitCursor each time a wait cursor is requested.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    [ExcludeFromCodeCoverage]
    public class CursorManager : ICursorManager
    {
        public IWaitCursor ShowWaitCursor()
        {
            return new WaitCursor();
        }
    }
}
