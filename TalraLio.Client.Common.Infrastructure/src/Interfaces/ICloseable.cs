using System;

namespace TalraLio.Client.Common.Infrastructure.Interfaces
{
    /// <summary>
    /// A view model that asks its window to close.
    /// </summary>
    public interface ICloseable
    {
        event Action RequestClose;
    }
}
