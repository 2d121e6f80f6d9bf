/*
 * Serves a small part of iManage's REST API from an HttpListener on a free loopback port. One
 * background thread answers requests one at a time until Dispose stops the listener. Every request
 * must carry the expected X-Auth-Token. After that check, /api names the customer, and paths under
 * /api/v2/customers/{customerId}/libraries/ return a document's profile or its bytes. Documents
 * must be added with AddDocument before a client asks for them, and any unmatched request gets
 * iManage's error body with a 404.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace TalraLio.AddIns.Tests
{
    /// <summary>
    /// A local stand-in for an iManage Work server's REST API v2, on 127.0.0.1: the API root that names the
    /// customer, one library's documents (profile and download), and iManage's error body for anything else.
    /// </summary>
    internal sealed class ImanageServerStandIn : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        /// <summary>
        /// The thread is a background thread, so one still blocked in GetContext cannot keep the
        /// test process alive.
        /// </summary>
        private readonly Thread _thread;
        private readonly string _token;
        private readonly int _customerId;
        /// <summary>
        /// Keyed by the full document id, such as ACTIVE!1234; the library in the request path is
        /// not part of the key.
        /// </summary>
        private readonly Dictionary<string, (string Name, string Extension, byte[] Content)> _documents =
            new Dictionary<string, (string, string, byte[])>();

        public ImanageServerStandIn(string token, int customerId)
        {
            _token = token;
            _customerId = customerId;
            var port = FreePort();
            Address = "http://127.0.0.1:" + port;
            // HttpListener needs each prefix to end in a slash.
            _listener.Prefixes.Add(Address + "/");
            _listener.Start();
            _thread = new Thread(Serve) { IsBackground = true };
            _thread.Start();
        }

        public string Address { get; }

        public void AddDocument(string id, string name, string extension, string content)
        {
            // A second call with the same id replaces the earlier document.
            _documents[id] = (name, extension, Encoding.UTF8.GetBytes(content));
        }

        private static int FreePort()
        {
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            var port = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();
            return port;
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    // Blocks until a request arrives. Once Dispose stops the listener this throws,
                    // and the return ends the thread.
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                try
                {
                    Answer(context);
                }
                finally
                {
                    // Closing in finally sends the response even when Answer throws, so a client
                    // is never left waiting on an open request.
                    context.Response.Close();
                }
            }
        }

        private void Answer(HttpListenerContext context)
        {
            // Unescaped so that an id sent as ACTIVE%211234 still matches the key ACTIVE!1234.
            var path = Uri.UnescapeDataString(context.Request.Url.AbsolutePath);

            // The token is checked before the path, so with a wrong token even /api answers 401.
            if (context.Request.Headers["X-Auth-Token"] != _token)
            {
                Error(context, HttpStatusCode.Unauthorized, "NU_UNAUTHORIZED", "Not authenticated");
                return;
            }

            if (path == "/api")
            {
                // The client needs customer_id to build the document paths handled below.
                Json(context, "{\"data\":{\"auth_status\":\"authenticated\",\"user\":{\"customer_id\":" + _customerId + ",\"id\":\"JSMITH\"}}}");
                return;
            }

            var documentsPrefix = "/api/v2/customers/" + _customerId + "/libraries/";
            if (path.StartsWith(documentsPrefix, StringComparison.Ordinal))
            {
                // {library}/documents/{id}[/download]
                var parts = path.Substring(documentsPrefix.Length).Split('/');
                // For example, ACTIVE/documents/ACTIVE!1234/download splits into four parts: the
                // library, "documents", the id and "download".
                if (parts.Length >= 3 && parts[1] == "documents" && _documents.TryGetValue(parts[2], out var document))
                {
                    var library = parts[0];
                    // Takes the text after '!': ACTIVE!1234 gives 1234. For an id without '!',
                    // IndexOf returns -1, so the whole id is used.
                    var number = parts[2].Substring(parts[2].IndexOf('!') + 1);
                    if (parts.Length == 3)
                    {
                        // size is the byte length of the UTF-8 content, not its character count.
                        Json(context, "{\"data\":{\"database\":\"" + library + "\",\"document_number\":" + number +
                                      ",\"version\":1,\"id\":\"" + parts[2] + "\",\"name\":\"" + document.Name +
                                      "\",\"extension\":\"" + document.Extension + "\",\"size\":" + document.Content.Length + "}}");
                        return;
                    }

                    if (parts.Length == 4 && parts[3] == "download")
                    {
                        context.Response.ContentType = "application/octet-stream";
                        context.Response.OutputStream.Write(document.Content, 0, document.Content.Length);
                        return;
                    }
                }
            }

            // Reached by every request that matched no route, including unknown ids and
            // unsupported sub-paths.
            Error(context, HttpStatusCode.NotFound, "NRC_NO_RECORD", "Document not found");
        }

        private static void Json(HttpListenerContext context, string body)
        {
            var bytes = Encoding.UTF8.GetBytes(body);
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }

        private static void Error(HttpListenerContext context, HttpStatusCode status, string code, string message)
        {
            // The status is set before Json writes the body, because HttpListener sends the
            // headers on the first write.
            context.Response.StatusCode = (int)status;
            Json(context, "{\"error\":{\"code\":\"" + code + "\",\"code_message\":\"" + message + "\"}}");
        }

        public void Dispose()
        {
            // Stop makes the pending GetContext throw, which ends Serve.
            _listener.Stop();
            _listener.Close();
        }
    }
}
