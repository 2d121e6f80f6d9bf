/*
 * Listens on a local URL prefix and completes one task with the first incoming request, or cancels
 * it on timeout or token cancellation. Construction starts listening, and Stop ends it.
 * GetContextAsync serves a single wait, because the completion source is never replaced and a
 * second call returns the already finished task.
 */
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace TalraLio.Client.Oidc
{
    public class LoopbackHttpListener
    {
        private readonly TaskCompletionSource<HttpListenerContext> _source = new TaskCompletionSource<HttpListenerContext>();

        private readonly string _url;
        private readonly HttpListener _listener;

        private CancellationTokenRegistration? _tokenRegistration;

        public LoopbackHttpListener(string url)
        {
            _url = url;

            // HttpListener rejects prefixes that don't end in a slash, so one is appended.
            if (!_url.EndsWith("/"))
            {
                _url += "/";
            }

            _listener = new HttpListener();
            _listener.Prefixes.Add(_url);
            _listener.Start();
        }

        public Task<HttpListenerContext> GetContextAsync(
            TimeSpan? timeout,
            CancellationToken cancellationToken = default)
        {
            if (timeout.HasValue)
            {
                Task.Run(async () =>
                {
                    await Task.Delay(timeout.Value);
                    // Cancels without a token, so awaiting callers see TaskCanceledException, as
                    // they do for token cancellation.
                    _source.TrySetCanceled();
                });
            }

            _tokenRegistration = cancellationToken.Register(() =>
            {
                _source.TrySetCanceled(cancellationToken);
            });

            // If the token is cancelled first, this continuation is skipped; the registration
            // above has already cancelled the source.
            _listener.GetContextAsync().ContinueWith(task => _source.TrySetResult(task.Result),
                cancellationToken,
                TaskContinuationOptions.ExecuteSynchronously,
                TaskScheduler.Default);

            return _source.Task;
        }


        public void Stop()
        {
            _listener.Stop();
            _tokenRegistration?.Dispose();
        }
    }
}
