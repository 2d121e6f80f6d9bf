namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    /// <summary>
    /// Shows the wait cursor until the returned object is disposed.
    /// </summary>
    public interface ICursorManager
    {
        IWaitCursor ShowWaitCursor();
    }
}
