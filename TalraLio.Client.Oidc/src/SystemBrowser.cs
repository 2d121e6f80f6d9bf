/*
 * Opens a URL through Process.Start and, when options are supplied, waits on a loopback listener
 * at the redirect URI for the single callback request. The request's raw URL (GET) or body (POST)
 * becomes the result, and the browser is redirected to the success page. Timeout or cancellation
 * yields a Timeout result. With no options, it returns Success at once with no response. The
 * listener stays open until Close or Dispose.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace TalraLio.Client.Oidc
{
    public class SystemBrowser : ISystemBrowser, IDisposable
    {
        private readonly string _url;

        private LoopbackHttpListener _listener;

        private bool _disposed;

        public SystemBrowser(
             string url)
        {
            _url = url;
        }

        public async Task<BrowserResult> InvokeAsync(
            BrowserOptions options,
            CancellationToken cancellationToken = default)
        {
            if (options != null)
            {
                // The listener is started before the browser opens, so a fast callback can't
                // arrive before anything is listening.
                _listener = new LoopbackHttpListener(options.RedirectUri);
            }

            // opens the system browser to the authorize URL
            Open(_url);

            if (options == null)
            {
                return new BrowserResult() { ResultType = BrowserResultType.Success };
            }

            try
            {
                // A null options.Timeout means waiting without a time limit, ended only by the
                // token.
                var context = await _listener.GetContextAsync(options.Timeout, cancellationToken);

                var postData = GetRequestPostData(context.Request);

                // redirects the browser to the successful login page
                var response = context.Response;

                response.Redirect(options.SuccessfulLoginUri);

                response.Close();

                await Task.Delay(TimeSpan.FromMilliseconds(100));

                return new BrowserResult { ResultType = BrowserResultType.Success, Response = postData };
            }
            catch (TaskCanceledException)
            {
                // Both timeout and token cancellation end up here, so callers can't tell them
                // apart.
                return new BrowserResult { ResultType = BrowserResultType.Timeout };
            }
        }

        public void Close()
        {
            if (_listener != null)
            {
                _listener.Stop();
                _listener = null;
            }
        }

        private static void Open(string url)
        {
            Process.Start(url);
        }

        /// <summary>
        /// Methods other than GET and POST give null.
        /// </summary>
        private static string GetRequestPostData(HttpListenerRequest request)
        {
            if (request.HttpMethod == "GET")
            {
                return request.RawUrl;
            }

            if (request.HttpMethod == "POST")
            {
                using (var stream = request.InputStream)
                {
                    using (var reader = new StreamReader(stream, request.ContentEncoding))
                    {
                        return reader.ReadToEnd();
                    }
                }
            }

            return null;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Close runs only on the first explicit dispose; later calls return early.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                Close();
            }

            _disposed = true;
        }
    }
}
