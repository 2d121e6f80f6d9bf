using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Web.Routing;

namespace TalraLio.Module.Tasks.Routing
{
    /// <summary>
    /// Route matcher implementation using a set of route rules to determine if a particular request/uri matches a rule
    /// </summary>
    internal class RouteMatcher<T> : IRouteMatcher<T>
    {
        /// <summary>
        /// Routes are kept once per URL pattern, and callbacks per (method, pattern) pair, so GET
        /// and POST on one pattern share one route.
        /// </summary>
        private readonly RouteCollection _routes = new RouteCollection();
        private readonly HashSet<String> _registeredRoutes = new HashSet<string>();
        private readonly Dictionary<(HttpMethod method, string url), MatchCallback<T>> _registeredCallbacks = new Dictionary<(HttpMethod method, string url), MatchCallback<T>>();

        /// <summary>
        /// Regsiters the routes based on method and url
        /// </summary>
        public void Register(HttpMethod method, string url, MatchCallback<T> callback)
        {
            // Registering the same method and pattern twice throws.
            if (_registeredCallbacks.ContainsKey((method, url)))
            {
                throw new InvalidOperationException($"Route with {method} HTTP method and {url} path has been already registered.");
            }

            if (!_registeredRoutes.Contains(url))
            {
                _registeredRoutes.Add(url);
                // The pattern is added to the route table only the first time it appears.
                _routes.Add(new Route(url, new RouteHandlerStub()));
            }

            _registeredCallbacks.Add((method, url), callback);
        }

        public bool TryMatch(string method, Uri uri, out T output)
        {
            // The method string becomes an HttpMethod; HttpMethod compares names
            // case-insensitively, so "get" matches a GET registration.
            var httpMethod = new HttpMethod(method);

            return TryMatch(httpMethod, uri, out output);
        }
        /// <summary>
        /// Matches specific uri (path and query) with method to a registered route callback
        /// </summary>
        public bool TryMatch(HttpMethod method, Uri uri, out T output)
        {
            var context = new HttpContextStub(uri);

            // The first matching route in registration order wins. If that pattern has no callback
            // for this method, false is returned and later routes are not tried.
            var routeData = _routes.GetRouteData(context);
            if (routeData != null)
            {
                var route = (Route)routeData.Route;
                if (_registeredCallbacks.ContainsKey((method, route.Url)))
                {
                    var callback = _registeredCallbacks[(method, route.Url)];

                    // The callback receives the route values parsed from the path, e.g. {id} in
                    // "tasks/{id}".
                    output = callback(routeData.Values);
                    return true;
                }
            }

            output = default(T);
            return false;
        }
    }
}
