using System;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    /// <summary>
    /// The wait cursor shown; disposing it puts the arrow back.
    /// </summary>
    public interface IWaitCursor : IDisposable
    {
    }
}
