/*
 * Maps HTTP requests for one JSON entity type onto six abstract CRUD hooks that a subclass
 * implements. Handle matches the path against UriMatch followed by a slash and an id, and parses
 * that id with ParseId. It then dispatches on the method: GET goes to Get or GetMany, POST to
 * Post, PUT to Put and DELETE to Delete. Each Handle call stores the serializer it receives in a
 * field. The Serialize, DeserializeItem and Ok helpers read that field, so they are meant to be
 * called from inside the hooks while Handle runs.
 */
using TalraLio;
using TalraLio.Shared.WebBrowserControl;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace TalraLio.Shared.WebBrowserControl
{
    public abstract class CrudJsonInterceptorServiceBase<TEntity, TId> : RequestInterceptorBase
        where TEntity : class
    {
        /// <summary>
        /// Null until the first Handle call; each call replaces it with that call's serializer, so
        /// the helpers use whichever serializer was stored last.
        /// </summary>
        private JsonSerializer _jsonSerializer;

        protected abstract TId ParseId(string value);
        protected abstract WebResourceResponse Get(TId id);
        protected abstract WebResourceResponse GetMany(string query);
        protected abstract WebResourceResponse Post(TEntity item);
        protected abstract WebResourceResponse Put(TId id, TEntity item);
        protected abstract WebResourceResponse Delete(TId id);

        public override HttpMethod[] Methods =>
            new[]
            {
                HttpMethod.Get,
                HttpMethod.Post,
                HttpMethod.Put,
                HttpMethod.Delete
            };

        public override async Task<WebResourceResponse> Handle(IWebResourceRequest request, JsonSerializer jsonSerializer)
        { 
            return await Task.Run(() =>
            {
                var requestPath = request.Uri.AbsolutePath;
                // The pattern is not anchored, so with UriMatch "/api/items" the path
                // "/api/items/42" matches and the id text is "42". The path "/api/items" alone
                // does not match, because the slash and at least one more character are required.
                var match = Regex.Match(requestPath, $"{UriMatch}/(?<id>.+)");
                _jsonSerializer = jsonSerializer;

                TId id = default(TId);
                if (match.Success)
                {
                    try
                    {
                        // Any exception from ParseId becomes a 400 response before dispatch,
                        // whatever the method, so a hook is never called with an id that failed to
                        // parse.
                        id = ParseId(match.Groups[1].Value);
                    }
                    catch (Exception)
                    {
                        return WebResourceResponse.Create(System.Net.HttpStatusCode.BadRequest, "Unable to parse entity id");
                    }
                }

                switch (request.Method)
                {
                    case HttpMethod.Get:
                        {
                            if (match.Success)
                            {
                                return Get(id);
                            }
                            else
                            {
                                // Without an id, the raw query string is passed on with its
                                // leading question mark, e.g. "?page=2"; it is empty when the URI
                                // has no query.
                                return GetMany(request.Uri.Query);
                            }
                        }
                    case HttpMethod.Post:
                        {
                            // This is an exact string comparison, not the regex. POST to
                            // "/api/items" reaches Post, while POST to "/api/items/42", or to any
                            // longer path containing UriMatch, is rejected.
                            if (requestPath == UriMatch)
                            {
                                return Post(DeserializeItem(request.Body));
                            }
                            else
                            {
                                return WebResourceResponse.Create(System.Net.HttpStatusCode.BadRequest, "Invalid request path");
                            }
                        }
                    case HttpMethod.Put:
                        {
                            if (match.Success)
                            {
                                return Put(id, DeserializeItem(request.Body));
                            }
                            else
                            {
                                return WebResourceResponse.Create(System.Net.HttpStatusCode.BadRequest, "Unable to parse entity id");
                            }
                        }
                    case HttpMethod.Delete:
                        {
                            if (match.Success)
                            {
                                return Delete(id);
                            }
                            else
                            {
                                return WebResourceResponse.Create(System.Net.HttpStatusCode.BadRequest, "Unable to parse entity id");
                            }
                        }
                    default:
                        // The exception is thrown inside Task.Run, so the awaited task faults
                        // instead of producing a response. It is reached for any method other than
                        // the four above.
                        throw new ArgumentException($"Method not supported: {request.Method}");
                }
            });
        }

        protected string Serialize(object value)
        {
            // Writes through the serializer stored by Handle into a string builder, so it depends
            // on Handle having run first.
            StringBuilder sb = new StringBuilder();
            var writer = new JsonTextWriter(new StringWriter(sb));
            this._jsonSerializer.Serialize(writer, value);
            return sb.ToString();
        }

        protected TEntity DeserializeItem(string source)
        {
            var reader = new JsonTextReader(new StringReader(source));
            return this._jsonSerializer.Deserialize<TEntity>(reader);
        }

        protected WebResourceResponse Ok(TEntity entity)
        {
            return WebResourceResponse.Create(System.Net.HttpStatusCode.OK, this.Serialize(entity));
        }

        protected WebResourceResponse Ok(IEnumerable<TEntity> entities)
        {
            return WebResourceResponse.Create(System.Net.HttpStatusCode.OK, this.Serialize(entities));
        }

        protected WebResourceResponse Created(TEntity entity)
        {
            return WebResourceResponse.Create(System.Net.HttpStatusCode.OK, this.Serialize(entity));
        }
    }
}
