using System;

namespace TalraLio.Client.Common.Infrastructure.Interfaces
{
    /// <summary>
    /// A recorder context change: the context being entered and whether it is the first one.
    /// </summary>
    public class ContextChangeEventArgs : EventArgs
    {
        public ContextChangeEventArgs(RecorderContext context, bool isInitializing = false)
        {
            Context = context;
            IsInitializing = isInitializing;
        }

        public RecorderContext Context { get; }

        public bool IsInitializing { get; }

        public bool IsInitialising => IsInitializing;
    }
}
