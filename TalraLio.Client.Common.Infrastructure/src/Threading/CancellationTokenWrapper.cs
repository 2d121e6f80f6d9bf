using System;
using System.Threading;

namespace TalraLio.Client.Common.Infrastructure.Threading
{
    /// <summary>
    /// ICancellationToken over its own CancellationTokenSource. Cancelling a disposed wrapper does
    /// nothing; its Token can no longer be read (ObjectDisposedException, as the source's).
    /// </summary>
    public class CancellationTokenWrapper : ICancellationToken
    {
        private readonly CancellationTokenSource _source = new CancellationTokenSource();

        public CancellationToken Token => _source.Token;

        public bool IsCancellationRequested => _source.IsCancellationRequested;

        public bool IsDisposed { get; private set; }

        public void Cancel()
        {
            if (!IsDisposed)
            {
                _source.Cancel();
            }
        }

        public void ThrowIfCancellationRequested()
        {
            if (_source.IsCancellationRequested)
            {
                throw new OperationCanceledException(_source.Token);
            }
        }

        public void Dispose()
        {
            if (!IsDisposed)
            {
                IsDisposed = true;
                _source.Dispose();
            }
        }
    }

    /// <summary>
    /// Makes a new, uncancelled token for each operation.
    /// </summary>
    public class CancellationTokenProvider : ICancellationTokenProvider
    {
        public ICancellationToken CreateToken()
        {
            return new CancellationTokenWrapper();
        }
    }
}
