/*
 * Provides a one-shot HTTP endpoint on a free loopback port. The constructor starts HttpListener
 * and a background task that awaits the first request, copies its method, URL, headers, content
 * type and body into a RecordedRequest, and then answers with the status, content type and body it
 * was given. Tests read Request after their client call; it blocks until that task completes and
 * returns the recording. Dispose closes the listener.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace TalraLio.Rest.Tests
{
    /// <summary>A local HTTP listener on 127.0.0.1 that takes one request, records it and sends a set answer.</summary>
    internal sealed class LocalHttpServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly Task<RecordedRequest> _request;

        public LocalHttpServer(int status, string contentType, byte[] body)
        {
            // Starting a TcpListener on port 0 makes the system pick a free port. It is stopped
            // straight away so HttpListener can bind that number.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            BaseAddress = new Uri($"http://127.0.0.1:{port}/");
            // HttpListener prefixes must end in a slash, and the AbsoluteUri of the base address
            // keeps the trailing one.
            _listener.Prefixes.Add(BaseAddress.AbsoluteUri);
            _listener.Start();
            _request = Task.Run(async () =>
            {
                var context = await _listener.GetContextAsync().ConfigureAwait(false);
                // The request fields and the whole body are captured before any part of the
                // response is written.
                var recorded = new RecordedRequest
                {
                    Method = context.Request.HttpMethod,
                    Url = context.Request.Url,
                    Headers = new NameValueCollection(context.Request.Headers),
                    ContentType = context.Request.ContentType,
                };
                using (var buffer = new MemoryStream())
                {
                    await context.Request.InputStream.CopyToAsync(buffer).ConfigureAwait(false);
                    recorded.Body = buffer.ToArray();
                }

                context.Response.StatusCode = status;
                if (contentType != null)
                {
                    context.Response.ContentType = contentType;
                }
                // Set before any bytes are written: 0 when body is null, as for the 204 and 304
                // answers, and the byte count otherwise.
                context.Response.ContentLength64 = body?.Length ?? 0;
                if (body != null && body.Length > 0)
                {
                    await context.Response.OutputStream.WriteAsync(body, 0, body.Length).ConfigureAwait(false);
                }
                context.Response.Close();
                return recorded;
            });
        }

        /// <summary>
        /// With null json, neither a content type nor a body is sent. Otherwise the text goes out
        /// as UTF-8 under application/json.
        /// </summary>
        public LocalHttpServer(int status, string json) : this(status, json == null ? null : "application/json", json == null ? null : Encoding.UTF8.GetBytes(json))
        {
        }

        public Uri BaseAddress { get; }

        public RecordedRequest Request
        {
            get
            {
                // Waits up to 20 seconds and throws TimeoutException if no request was handled. If
                // the listener task faulted, Wait rethrows its failure inside an
                // AggregateException.
                if (!_request.Wait(TimeSpan.FromSeconds(20)))
                {
                    throw new TimeoutException("No request reached the listener.");
                }
                return _request.Result;
            }
        }

        public void Dispose() => _listener.Close();
    }

    internal sealed class RecordedRequest
    {
        public string Method { get; set; }
        public Uri Url { get; set; }
        public NameValueCollection Headers { get; set; }
        public string ContentType { get; set; }
        public byte[] Body { get; set; }
        /// <summary>
        /// Decodes the whole body as UTF-8 so the JSON and multipart checks can search it as text.
        /// </summary>
        public string BodyText => Encoding.UTF8.GetString(Body);
    }
}
