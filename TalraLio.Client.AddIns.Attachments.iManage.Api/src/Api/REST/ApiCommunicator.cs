/*
 * Talks to a document server's REST API through HttpWebRequest, sending the auth token in a header
 * on each request and reading JSON with DataContractJsonSerializer. The constructor already makes
 * one network call: it queries the API root for the customer ID that every document URI embeds, so
 * construction fails if the server can't be reached or the reply has no user. Requests go through
 * GetWebResponse, which builds the request and turns a WebException into a connection-failure or
 * REST exception built from the server's error body. IsAuthTokenValid is static and builds its own
 * request without the shared timeout or error mapping.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Text;
using TalraLio.Client.AddIns.Attachments.iManage.Api.Interfaces;
using TalraLio.Client.AddIns.Attachments.iManage.Api.Properties;
using TalraLio.Client.AddIns.Attachments.iManage.Api.REST.DataContracts;
using TalraLio.Client.AddIns.Attachments.iManage.Common;

namespace TalraLio.Client.AddIns.Attachments.iManage.Api.REST
{
    public sealed class ApiCommunicator : IApiCommunicator
    {
        private const string ContentDispositionHeader = "Content-Disposition";
        private const string AuthTokenHeader = "X-Auth-Token";
        private const string ContentHeader = "application/json";
        /// <summary>
        /// Read from the server in the constructor and placed in every document URI.
        /// </summary>
        private readonly int _customerId;
        private readonly string _server;
        /// <summary>
        /// Held in milliseconds after conversion from the minutes passed in, and applied to both
        /// the connect and the read/write timeouts.
        /// </summary>
        private readonly int _timeout;
        private readonly string _authToken;

        /// <summary>
        /// Shared by Serialize and Deserialize; the simple dictionary format reads dictionaries as
        /// plain JSON objects rather than arrays of key/value pairs.
        /// </summary>
        private static DataContractJsonSerializerSettings serializerSettings = new DataContractJsonSerializerSettings { UseSimpleDictionaryFormat = true };

        public ApiCommunicator(string server, string authToken, int timeout)
        {
            if (string.IsNullOrEmpty(authToken))
            {
                throw new ArgumentNullException(nameof(authToken));
            }

            // The timeout is given in minutes and must be at least one.
            if (timeout <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(timeout), timeout, "The request timeout must be a positive value.");
            }

            _server = server;
            _authToken = authToken;
            // For example, 5 minutes becomes 300000 ms.
            _timeout = GetTimeoutMilliseconds(timeout);
            // Must come last, because GetCustomerId sends a request that reads _server, _authToken
            // and _timeout. A reply missing data, user or customer ID ends in
            // ArgumentNullException here.
            _customerId = GetCustomerId() ?? throw new ArgumentNullException(nameof(_customerId));
        }

        /// <summary>
        /// Builds the .../download URI from document.Library and Id, copies the whole body into a
        /// MemoryStream and hands that stream to the returned DownloadedDocument. On any failure
        /// the stream is disposed before rethrowing; a timeout becomes a TimeoutException whose
        /// message uses the name with its extension.
        /// </summary>
        public DownloadedDocument DownloadDocument(DocumentInfo document)
        {
            var uri = GetDownloadDocumentResourceUri(document.Library, document.Id, "download");

            // Disposed by caller
            var stream = new MemoryStream();

            try
            {
                using (var response = GetWebResponse(uri, WebRequestMethod.Get))
                using (var responseStream = response.GetResponseStream())
                {
                    // After the copy the stream's position sits at its end, so a reader has to
                    // seek back to the start first, as Downloader does.
                    responseStream.CopyTo(stream);
                }
            }
            catch (WebException ex) when (ex.Status == WebExceptionStatus.Timeout)
            {
                stream.Dispose();

                throw new TimeoutException(string.Format(Resources.ConnectionTimeoutError, document.NameExt), ex);
            }
            catch (Exception)
            {
                stream.Dispose();
                throw;
            }

            return new DownloadedDocument(document.NameExt, stream);
        }

        /// <summary>
        /// Library, Id and ServerAddress come from the arguments and this instance; the other
        /// fields are copied from the JSON reply's data object.
        /// </summary>
        public DocumentInfo GetDocumentInfo(string library, string documentId)
        {
            var uri = GetDocumentResourceUri(library, documentId);

            using (var reader = new StreamReader(GetWebResponse(uri, WebRequestMethod.Get).GetResponseStream()))
            {
                var documentResponse = Deserialize<DocumentResponse>(reader.ReadToEnd());

                // LibraryId falls back to the library argument when the reply's database field is
                // null, empty or whitespace.
                return new DocumentInfo
                {
                    Library = library,
                    ServerAddress = _server,
                    LibraryId = string.IsNullOrWhiteSpace(documentResponse.data.database) ? library : documentResponse.data.database,
                    DocumentNumber = documentResponse.data.document_number,
                    Version = documentResponse.data.version,
                    Id = documentId,
                    Name = documentResponse.data.name,
                    Extension = documentResponse.data.extension,
                    Size = documentResponse.data.size,
                    Iwl = documentResponse.data.iwl,
                };
            }
        }

        /// <summary>
        /// Sends a GET to {server}/api; any missing level of data, user or customer ID gives null.
        /// </summary>
        private int? GetCustomerId()
        {
            var uri = GetApiResourceUri();

            var apiResponse = GetV2Response<ResponseBody<ApiData>>(uri, WebRequestMethod.Get);

            return apiResponse?.Data?.User?.CustomerId;
        }

        private Uri GetDownloadDocumentResourceUri(string library, string documentId, string endpoint)
        {
            return new Uri($"{_server}/api/v2/customers/{_customerId}/libraries/{library}/documents/{documentId}/{endpoint}");
        }

        private Uri GetDocumentResourceUri(string library, string documentId)
        {
            return new Uri($"{_server}/api/v2/customers/{_customerId}/libraries/{library}/documents/{documentId}");
        }

        private Uri GetApiResourceUri()
        {
            return new Uri(_server + "/api");
        }

        private HttpWebResponse GetWebResponse(Uri uri, WebRequestMethod method, string requestContent = null)
        {
            var request = CreateRequest(uri, method, requestContent);

            return GetResponse(request);
        }

        private HttpWebRequest CreateRequest(Uri uri, WebRequestMethod method, string requestContent)
        {
            var request = (HttpWebRequest)WebRequest.Create(uri);
            // The enum member name is uppercased, so Get becomes "GET".
            request.Method = method.ToString().ToUpperInvariant();
            request.Accept = ContentHeader;
            request.Headers[AuthTokenHeader] = _authToken;
            request.Timeout = _timeout;
            request.ReadWriteTimeout = _timeout;

            // A body is written only when there is content; Serialize returns null for a null
            // request body, so GetCustomerId sends a plain GET.
            if (!string.IsNullOrEmpty(requestContent))
            {
                request.ContentType = ContentHeader;
                // ContentLength must be set before GetRequestStream is called, and counting UTF-8
                // bytes rather than characters keeps it right for non-ASCII text.
                request.ContentLength = Encoding.UTF8.GetByteCount(requestContent);

                var stream = request.GetRequestStream();
                stream.Write(Encoding.UTF8.GetBytes(requestContent), 0, (int)request.ContentLength);
            }

            return request;
        }

        private static int GetTimeoutMilliseconds(int timeoutMinutes)
        {
            var timeout = TimeSpan.FromMinutes(timeoutMinutes).TotalMilliseconds;
            // int.MaxValue ms is about 24.8 days, so 40000 minutes (2.4 billion ms) is clamped to
            // int.MaxValue instead of overflowing the cast.
            return timeout < int.MaxValue ? (int)timeout : int.MaxValue;
        }

        /// <summary>
        /// A refused connection becomes ConnectionFailureException naming the server; an HTTP error
        /// with a response becomes ImanageRestException with that status code and the parsed error
        /// body; any other WebException is rethrown as it is.
        /// </summary>
        private HttpWebResponse GetResponse(HttpWebRequest request)
        {
            try
            {
                return (HttpWebResponse)request.GetResponse();
            }
            catch (WebException ex)
            {
                if (ex.Status == WebExceptionStatus.ConnectFailure)
                {
                    throw new ConnectionFailureException("Unable to connect to " + _server + ". Please check that the URL is correct.", ex);
                }
                else if (ex.Response is HttpWebResponse webResponse)
                {
                    using (var reader = new StreamReader(ex.Response.GetResponseStream(), Encoding.UTF8))
                    {
                        var responseContent = reader.ReadToEnd();
                        // The error may come wrapped in an envelope or as a bare error object; the
                        // wrapped form is tried first, and the bare form is used when it yields no
                        // error.
                        var errorResponse = Deserialize<ErrorResponseBody>(responseContent);

                        throw new ImanageRestException(errorResponse?.Error ?? Deserialize<Error>(responseContent), webResponse.StatusCode);
                    }
                }
                else
                {
                    throw;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Encodes the string as UTF-8, wraps it in a MemoryStream and reads a T using the shared
        /// settings.
        /// </summary>
        private static T Deserialize<T>(string data)
        {
            try
            {
                using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(data)))
                {
                    var serializer = new DataContractJsonSerializer(typeof(T), serializerSettings);
                    return (T)serializer.ReadObject(stream);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// GETs {server}/work/api with the given token and returns true only when the reply's
        /// auth_status equals "authenticated" ignoring case; a missing data or status gives false.
        /// A connection failure is recognised by its exception message text and rethrown as
        /// ImanageConnectionException; every other error, HTTP errors included, passes through
        /// unchanged.
        /// </summary>
        public static bool IsAuthTokenValid(string server, string authToken)
        {
            try
            {
                var uri = new Uri(server + "/work/api");

                var request = (HttpWebRequest)WebRequest.Create(uri);
                request.Method = WebRequestMethod.Get.ToString();
                request.Headers[AuthTokenHeader] = authToken;

                using (var response = (HttpWebResponse)request.GetResponse())
                using (var reader = new StreamReader(response.GetResponseStream()))
                {
                    var responseBody = Deserialize<ResponseBody<AuthStatus>>(reader.ReadToEnd());
                    return responseBody?.Data?.Status?.Equals("authenticated", StringComparison.InvariantCultureIgnoreCase) == true;
                }
            }
            catch (Exception ex)
            {
                if (ex.Message.Equals("Unable to connect to the remote server", StringComparison.InvariantCultureIgnoreCase))
                {
                    throw new ImanageConnectionException(ex.Message);
                }

                throw;
            }
        }

        /// <summary>
        /// Serializes the optional body, sends the request and deserializes the full reply text as
        /// TResponseBody.
        /// </summary>
        private TResponseBody GetV2Response<TResponseBody>(Uri uri, WebRequestMethod method, object requestBody = null)
        {
            var responseText = GetResponseText(uri, method, requestBody);

            return Deserialize<TResponseBody>(responseText);
        }

        private string GetResponseText(Uri uri, WebRequestMethod method, object requestBody = null)
        {
            Stream responseStream = GetResponseStream(uri, method, Serialize(requestBody));

            using (var reader = new StreamReader(responseStream))
            {
                return reader.ReadToEnd();
            }
        }

        private Stream GetResponseStream(Uri uri, WebRequestMethod method, string requestContent)
        {
            return GetWebResponse(uri, method, requestContent).GetResponseStream();
        }

        /// <summary>
        /// Returns null for null data, which CreateRequest treats as having no body.
        /// </summary>
        private string Serialize(object data)
        {
            string serializedData = null;

            if (data != null)
            {
                var serializer = new DataContractJsonSerializer(data.GetType(), serializerSettings);
                using (var stream = new MemoryStream())
                {
                    serializer.WriteObject(stream, data);
                    serializedData = Encoding.UTF8.GetString(stream.ToArray());
                }
            }

            return serializedData;
        }
    }
}
